/*
 * Lazily created shared instance that holds the name of the scene to load.
 */
using UnityEngine;

[System.Serializable]
public class GameLoadControl 
{
	
	public static GameLoadControl GetInstance(){
		if ( instance == null ) instance = new GameLoadControl();
		
		return instance;
	}
	
	public static GameLoadControl instance;
	public string cenaToLoad;
	
	public virtual void Main () {}
	

}
