/*
 * Lets the player spend a pool of unassigned attribute points on six stats through Unity's
 * immediate-mode GUI, holding the choices as a draft. ResetValues loads the pool from
 * atributos.ptsDestribuir and zeroes the draft. DoGUI runs on each GUI pass and draws one row per
 * stat, whose buttons move single points between the pool and that stat's draft. Cancel only sets
 * TGameManager.instance.guiStatus to 1, while Confirm applies the draft to atributos, saves, then
 * sets it.
 */
using UnityEngine;

public class TDistribuiPts
{
	/// <summary>
	/// Player stat record: read for base values and pool size on every pass, written only by
	/// Confirm.
	/// </summary>
	TAtributos atributos;
	int pts;
	/// <summary>
	/// These six draft counters never go negative, and pts plus their sum stays equal to the pool
	/// read by ResetValues, since each button moves exactly one point.
	/// </summary>
	int forca;
	int constituicao;
	int dextreza;
	int agilidade;
	int inteligencia;
	int mentalidade;
	private string strAux;
	private Rect rectAux;
	private Rect rectBtn;
	
	public TDistribuiPts(TAtributos aAtr)
	{
		atributos = aAtr;
	}
	
	public void ResetValues()
	{
		pts = atributos.ptsDestribuir;
		forca = 0;
		constituicao = 0;
		dextreza = 0;
		agilidade = 0;
		inteligencia = 0;
		mentalidade = 0;
	}
	
	/// <summary>
	/// GUI.Button reports true only on the pass that handles the click, so one click moves one
	/// point.
	/// </summary>
	public void DoGUI()								
	{
		//Atributes points
		GUI.Label(new Rect(Screen.width * 0.4f, Screen.height * 0.88f, Screen.width * 0.35f, Screen.height * 0.08f), "Attributes points:" + pts.ToString());
		
		//Strength
		strAux = "Strength:" + atributos.forca.ToString();
		// The draft shows as a suffix only when positive, e.g. base 10 with 2 drafted reads
		// "Strength:10 +2".
		if (forca > 0) strAux = strAux + " +" + forca;			
		// Rows start at 20% of screen height and each later row moves 10% down, so the six labels
		// sit at 20% through 70%.
		rectAux = new Rect(Screen.width * 0.2f, Screen.height * 0.2f, Screen.width * 0.25f, Screen.height * 0.1f);
		GUI.Label(rectAux, strAux);
		rectBtn = new Rect(rectAux);
		// Buttons sit 4 pixels right of the label, 7% of the screen wide and 9% tall, leaving a
		// gap before the next 10% row.
		rectBtn.x += rectAux.width + 4;
		rectBtn.width = Screen.width * 0.07f;
		rectBtn.height = Screen.height * 0.09f;
		if (GUI.Button(rectBtn, "+")) 
			if (pts > 0) {forca += 1; pts -= 1;}
		rectBtn.x += rectBtn.width + 4;
		rectBtn.height = Screen.height * 0.09f;
		if (GUI.Button(rectBtn, "-")) 
			if (pts < atributos.ptsDestribuir && forca > 0)  {forca -= 1; pts += 1;}
		
		//Vitality
		strAux = "Vitality:" + atributos.constituicao.ToString();
		if (constituicao > 0) strAux = strAux + " +" + constituicao;			
		rectAux.y += Screen.height * 0.1f;
		GUI.Label(rectAux, strAux);
		rectBtn = new Rect(rectAux);
		rectBtn.x += rectAux.width + 4;
		rectBtn.width = Screen.width * 0.07f;
		rectBtn.height = Screen.height * 0.09f;
		if (GUI.Button(rectBtn, "+")) 
			if (pts > 0) {constituicao += 1; pts -= 1;}
		rectBtn.x += rectBtn.width + 4;
		rectBtn.height = Screen.height * 0.09f;
		if (GUI.Button(rectBtn, "-")) 
			if (pts < atributos.ptsDestribuir && constituicao > 0)  {constituicao -= 1; pts += 1;}	
		
		//Dexterity
		strAux = "Dexterity:" + atributos.dextreza.ToString();
		if (dextreza > 0) strAux = strAux + " +" + dextreza;			
		rectAux.y += Screen.height * 0.1f;
		GUI.Label(rectAux, strAux);
		rectBtn = new Rect(rectAux);
		rectBtn.x += rectAux.width + 4;
		rectBtn.width = Screen.width * 0.07f;
		rectBtn.height = Screen.height * 0.09f;
		if (GUI.Button(rectBtn, "+")) 
			if (pts > 0) {dextreza += 1; pts -= 1;}
		rectBtn.x += rectBtn.width + 4;
		rectBtn.height = Screen.height * 0.09f;
		if (GUI.Button(rectBtn, "-")) 
			if (pts < atributos.ptsDestribuir && dextreza > 0)  {dextreza -= 1; pts += 1;}
		
		//Agility
		strAux = "Agility:" + atributos.agilidade.ToString();
		if (agilidade > 0) strAux = strAux + " +" + agilidade;			
		rectAux.y += Screen.height * 0.1f;
		GUI.Label(rectAux, strAux);
		rectBtn = new Rect(rectAux);
		rectBtn.x += rectAux.width + 4;
		rectBtn.width = Screen.width * 0.07f;
		rectBtn.height = Screen.height * 0.09f;
		if (GUI.Button(rectBtn, "+")) 
			if (pts > 0) {agilidade += 1; pts -= 1;}
		rectBtn.x += rectBtn.width + 4;
		rectBtn.height = Screen.height * 0.09f;
		if (GUI.Button(rectBtn, "-")) 
			if (pts < atributos.ptsDestribuir && agilidade > 0)  {agilidade -= 1; pts += 1;}						
		
		//Intelligence
		strAux = "Intelligence:" + atributos.inteligencia.ToString();
		if (inteligencia > 0) strAux = strAux + " +" + inteligencia;			
		rectAux.y += Screen.height * 0.1f;
		GUI.Label(rectAux, strAux);
		rectBtn = new Rect(rectAux);
		rectBtn.x += rectAux.width + 4;
		rectBtn.width = Screen.width * 0.07f;
		rectBtn.height = Screen.height * 0.09f;
		if (GUI.Button(rectBtn, "+")) 
			if (pts > 0) {inteligencia += 1; pts -= 1;}
		rectBtn.x += rectBtn.width + 4;
		rectBtn.height = Screen.height * 0.09f;
		if (GUI.Button(rectBtn, "-")) 
			if (pts < atributos.ptsDestribuir && inteligencia > 0)  {inteligencia -= 1; pts += 1;}						
		
		//Mentality
		strAux = "Mentality:" + atributos.mentalidade.ToString();
		if (mentalidade > 0) strAux = strAux + " +" + mentalidade;			
		rectAux.y += Screen.height * 0.1f;
		GUI.Label(rectAux, strAux);
		rectBtn = new Rect(rectAux);
		rectBtn.x += rectAux.width + 4;
		rectBtn.width = Screen.width * 0.07f;
		rectBtn.height = Screen.height * 0.09f;
		if (GUI.Button(rectBtn, "+")) 
			if (pts > 0) {mentalidade += 1; pts -= 1;}
		rectBtn.x += rectBtn.width + 4;
		rectBtn.height = Screen.height * 0.09f;
		if (GUI.Button(rectBtn, "-")) 
			if (pts < atributos.ptsDestribuir && mentalidade > 0)  {mentalidade -= 1; pts += 1;}						
		
		//Btn Cancel
		if (GUI.Button(new Rect(Screen.width / 10 * 0.5f, Screen.height / 10 * 8.8f, Screen.width * 0.2f, Screen.height * 0.1f), "Cancel"))        
		{
			// atributos is left untouched here, and the draft counters keep their values until
			// ResetValues runs again.
			TGameManager.instance.guiStatus = 1;
		}	
		
		//Btn Confirm
		if (GUI.Button(new Rect(Screen.width / 10 * 7.5f, Screen.height / 10 * 8.8f, Screen.width * 0.2f, Screen.height * 0.1f), "Confirm"))        
		{
			//dados do jogador
			atributos.forca += forca;
			atributos.constituicao += constituicao;
			atributos.dextreza += dextreza;
			atributos.agilidade += agilidade;
			atributos.inteligencia += inteligencia;
			atributos.mentalidade += mentalidade;
			atributos.ptsDestribuir = pts;
			// Recalculation runs only after all six stats and the pool are updated, and Save
			// follows it; with a pool of 5 and Strength +3, atributos.forca rises by 3 and
			// ptsDestribuir becomes 2.
			atributos.calculaAttributos(false);
			atributos.Save();
			TGameManager.instance.guiStatus = 1;
		}		
		
	}
}
