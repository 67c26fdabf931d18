/*
 * A Unity component that exposes a text asset slot to be assigned in the editor.
 */
using UnityEngine;
using System.Collections;
public class UIreadConfigData  : MonoBehaviour {
    public TextAsset configdata;


    ArrayList xmldata = null;
    void Start() {
        
        

   }
  

    void Update()
    {
     

    }

    private void readXML()
    {
    }

}
