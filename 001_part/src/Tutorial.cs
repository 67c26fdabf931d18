/*
 * Describes one movement tutorial by its type and whether it repeats. Initalization builds one
 * entry per enum member.
 */
using UnityEngine;
using System;



[Serializable]
public class Tutorial 
{
	public TutorialType tutorialType;
	public bool loop;

	public static Tutorial[] Initalization(){
		int length = Enum.GetNames(typeof(TutorialType)).GetLength(0);
		Tutorial[] tutorials = new Tutorial[length];
		// Casting index i gives the matching type because the members are 0 to 3 in order. loop is
		// left false.
		for (int i = 0; i < tutorials.Length; i++) {
			tutorials[i] = new Tutorial();
			tutorials[i].tutorialType = (TutorialType)Enum.ToObject(typeof(TutorialType),i);
		}
		return tutorials;
	}

	public enum TutorialType
	{
		TYPE_PLAYER_LEFT,
		TYPE_PLAYER_UP,
		TYPE_PLAYER_RIGHT,
		TYPE_PLAYER_DOWN
	}
}
