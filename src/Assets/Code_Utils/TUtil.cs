/*
 * Static helpers that convert between values and percentages, and scale pixel sizes from a 1024 by
 * 768 layout to the current screen.
 */
using UnityEngine;

public class TUtil
{
	public TUtil ()
	{
	}
	
	public static float GetValorFromPercent(float aValorMain, float aPercent){
		float xValor = (aValorMain * aPercent) / 100;
		return xValor;
	}
	
	public static float GetPercent(float aValor, float aValorMain){
		//Evitar division entre CERO
		if(aValorMain == 0){
			return 0;	
		}
		
		float xValor  = (aValor * 100) / aValorMain;
		return xValor;
	}
	
	public static float GetPixelRelativeW(float aPixel){
		// For example, 512 pixels becomes 50 percent, which gives half of Screen.width.
		float xPercent  = (aPixel * 100) / 1024;
		float xValor = (Screen.width * xPercent) / 100;
		return xValor;
	}
	
	public static float GetPixelRelativeH(float aPixel){
		float xPercent  = (aPixel * 100) / 768;
		float xValor = (Screen.height * xPercent) / 100;
		return xValor;
	}
}
