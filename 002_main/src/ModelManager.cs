/*
 * getInstance lazily creates one shared instance; ModelShownParam holds a bindParent int that
 * defaults to 0.
 */
using UnityEngine;
using SimpleJSON;

public class ModelManager
{
		
		private static ModelManager instance;
		
	
		private  ModelManager ()
		{
			
		}
	
	    public static ModelManager getInstance ()
		{
			if (instance == null)
				instance = new ModelManager ();
			return instance;
			
		}
	
}

public class ModelShownParam
{
	
	public int bindParent = 0;
}
