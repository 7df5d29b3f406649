using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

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
