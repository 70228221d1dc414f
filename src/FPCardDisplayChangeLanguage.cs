/*
 * Lets the player cycle through FPProgressManager's supported language names on a card and apply
 * one. The text mesh holds the current choice as a display name. Start fills it from I2
 * Localization's current language through MachineToHumanLang, and the arrow methods step through
 * the list with wraparound. SetLang maps the shown name back, changes the language and loads the
 * Main level.
 */
using System.Collections.Generic;
using UnityEngine;

public class FPCardDisplayChangeLanguage : FPCardDisplay
{
	public tk2dTextMesh textLanguage;
	
	void Start()
	{
		UpdateDisplay();
		textLanguage.text = MachineToHumanLang(I2.Loc.LocalizationManager.CurrentLanguage);
	}
	
	public void PrevLangSelect()
	{
		List<string> supportedLanguage = FPProgressManager.singleton.supportedLanguages;
		// If the shown text is not in the list, the index stays 0.
		int idxLang = 0;
		for(int i=0; i<supportedLanguage.Count; i++)
		{
			if(supportedLanguage[i].Equals(textLanguage.text))
			{
				idxLang = i;
				break;
			}
		}
		// With 4 languages, index 0 becomes -1 and wraps to 3, the last entry.
		idxLang--;
		if(idxLang < 0)
		{
			idxLang = supportedLanguage.Count - 1;
		}
		if(idxLang > supportedLanguage.Count - 1)
		{
			idxLang = 0;
		}
		
		string newSetLang = supportedLanguage[idxLang];
		textLanguage.text = newSetLang;
	}
	public void NextLangSelect()
	{
		List<string> supportedLanguage = FPProgressManager.singleton.supportedLanguages;
		// An unmatched name also starts from 0, so Next picks the second entry.
		int idxLang = 0;
		for(int i=0; i<supportedLanguage.Count; i++)
		{
			if(supportedLanguage[i].Equals(textLanguage.text))
			{
				idxLang = i;
				break;
			}
		}
		// With 4 languages, index 3 becomes 4 and wraps to 0.
		idxLang++;
		if(idxLang < 0)
		{
			idxLang = supportedLanguage.Count - 1;
		}
		if(idxLang > supportedLanguage.Count - 1)
		{
			idxLang = 0;
		}
		
		string newSetLang = supportedLanguage[idxLang];
		textLanguage.text = newSetLang;
	}
	
	/// <summary>
	/// Unknown names map to English (United States); Japanese passes through unchanged.
	/// </summary>
	public string HumanLangToMachineLang(string lang)
	{
		if(lang.Equals("English"))
		{
			return "English (United States)";
		}
		else if(lang.Equals("Japanese"))
		{
			return "Japanese";
		}
		else if(lang.Equals("Russian"))
		{
			return "Russian (Russia)";
		}
		else if(lang.Equals("Chinese"))
		{
			return "Chinese (Chinese)";
		}
		return "English (United States)";
	}
	/// <summary>
	/// Names with no mapping show as English.
	/// </summary>
	public string MachineToHumanLang(string lang)
	{
		if(lang.Equals("English (United States)"))
		{
			return "English";
		}
		else if(lang.Equals("Japanese"))
		{
			return "Japanese";
		}
		else if(lang.Equals("Russian (Russia)"))
		{
			return "Russian";
		}
		else if(lang.Equals("Chinese (Chinese)"))
		{
			return "Chinese";
		}		
		return "English";
	}
	
	public void SetLang()
	{
		// For the four listed languages this mapping and MachineToHumanLang are inverses, so a
		// name shown on the card converts back exactly.
		string lang = HumanLangToMachineLang(textLanguage.text);
		FPProgressManager.ChangeLanguage(lang);
		FPSceneManager.TransitionToLevel("Main");
	}
	
	// Update method
	public override void Update()
	{
		base.Update();
	}
	
	// Show and hide
	public override void Show()
	{
		base.Show();
		UpdateDisplay();
	}
	
	public override void Hide()
	{
		base.Hide();
	}
	
	public override void Awake()
	{
		base.Awake();
	}
	
	void OnDestroy()
	{
		
	}
	
	void UpdateDisplay()
	{
	}
}
