/*
 * Looks up the scene's Items, Enemys and Bullets containers during Awake and stores them in static
 * fields, together with a static self reference, for other scripts to use.
 */
using UnityEngine;
public class GameControl : MonoBehaviour {
  public static GameObject items;
  public static GameObject enemys;
  public static GameObject bullets;

	public GameObject[] startGameObject;
	public static GameControl self;

  public Transform scene;
  void Awake()
	{
	  self = this;

	  items = GameObject.Find("Scene/Items");
      enemys = GameObject.Find("Scene/Enemys");
      bullets = GameObject.Find("Scene/Bullets");
	}
  void Visible(){
  }
  void Invisible(){
  }
}
