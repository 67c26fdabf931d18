using UnityEngine;

public class EffectScript : MonoBehaviour
{
   private void Start()
   {
      Destroy(gameObject, 1.5f);
   }
   
   private void Update()
   {
        
   }
}
