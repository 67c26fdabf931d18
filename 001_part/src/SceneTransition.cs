/*
 * On each enable, shows one coin group picked by Random.Range, whose int form excludes the array
 * length, and calls OnCreate on its CoinAutoCreated children; disabling hides every group.
 */
using UnityEngine;

public class SceneTransition : MonoBehaviour {
	
	public GameObject[] coinGrounp;
	
	private void  OnEnable()
	{
		int index=Random.Range(0,coinGrounp.Length);
		for(int i=0;i<coinGrounp.Length;i++){
			coinGrounp[i].SetActive(i==index);
			if(i==index){
				CoinAutoCreated[] coinAutoCreated=coinGrounp[i].GetComponentsInChildren<CoinAutoCreated>();
				if(coinAutoCreated!=null){
					for(int j=0;j<coinAutoCreated.Length;j++){
						coinAutoCreated[j].OnCreate();
					}
				}
			}
		}
	}
	
	private void OnDisable(){
		OnDisbale();
	}
	
	private void OnDisbale(){
		for(int i=0;i<coinGrounp.Length;i++){
			coinGrounp[i].SetActive(false);
		}
	}
	
}
