using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks the UI language from the saved choice or the device language, switching a user to a newly
/// added translation once.
/// </summary>
public class InitLanguageCommand : AbstractCommand
{
	
	public InitLanguageCommand()
	{
	}
	
	public override void Execute()
	{
		Dictionary<string,string> globalReplacements = new Dictionary<string, string>();
		// Every "{PLATFORM}" token in loaded text becomes "Google Play".
		globalReplacements.Add("{PLATFORM}","Google Play");		
		Singleton<LanguageManager>.Instance.RegisterGlobalReplacements(globalReplacements);

		// check if the user is new to a language that has been added since the last update

		// build a table with all added languages since the last update

		List<List<SystemLanguage>> systemLanguagesToCheck = new List<List<SystemLanguage>>();
		
		// Each inner list is one batch of added languages. Append new batches at the end and never
		// reorder, because the saved index counts batches.
		systemLanguagesToCheck.Add(new List<SystemLanguage>()
		                           {
			SystemLanguage.Dutch,
			SystemLanguage.French,
			SystemLanguage.Italian,
			SystemLanguage.Portuguese,
			SystemLanguage.German,
			SystemLanguage.Spanish,
		});

		systemLanguagesToCheck.Add(new List<SystemLanguage>()
		                           {
			SystemLanguage.Japanese,
			SystemLanguage.Chinese,
			SystemLanguage.Russian,
		});


		int length = systemLanguagesToCheck.Count;
		// Stores how many batches the previous run had seen. E.g. 1 means only the first batch was
		// known, so this run checks only the second.
		int lastLanguageUpdate = Singleton<VarManager>.Instance.GetVar<int>("LAST_LANGUAGE_UPDATE");
		
		// get the system language for the quick access
		SystemLanguage systemLanguage = Application.systemLanguage;
		
		List<SystemLanguage> updatedSystemLanguages;
		
		bool isNewToThisUpdatedLanguage = false;
		
		// This runs only when the batch count changed. If the saved value is at least the count,
		// the loop does nothing.
		if(length != lastLanguageUpdate)
		{
			// check if some of the new languages is this systemlanguage
			for (int i = lastLanguageUpdate; i < length; i++) 
			{
				updatedSystemLanguages = systemLanguagesToCheck[i];
				
				foreach (SystemLanguage updatedSystemLanguage in updatedSystemLanguages)
				{
					if(systemLanguage == updatedSystemLanguage)
					{
						isNewToThisUpdatedLanguage = true;
						break;
					}
				}
				
				// we found that the user is now in a new systemlanguage 
				if(isNewToThisUpdatedLanguage)
				{
					// The first match is enough; later batches need no check.
					break;
				}
			}
			
			// update language id anyway
			Singleton<VarManager>.Instance.SetVar<int>("LAST_LANGUAGE_UPDATE",length);		
		}
		
		
		// An empty value means the user has never chosen a language.
		string selectedLanguageId = Singleton<VarManager>.Instance.GetVarString("SELECTED_LANGUAGE");
		
		// overwrite the selected language if there is a new added language that is this systemlanguage
		if((String.IsNullOrEmpty(selectedLanguageId) || ( isNewToThisUpdatedLanguage && selectedLanguageId == "en")) == true)
		{
			switch(Application.systemLanguage)
			{
			case SystemLanguage.Dutch:
				selectedLanguageId = "nl";
				break;
			case SystemLanguage.French:
				selectedLanguageId = "fr";
				break;
			case SystemLanguage.Italian:
				selectedLanguageId = "it";
				break;
			case SystemLanguage.Portuguese:
				selectedLanguageId = "pt";
				break;
			case SystemLanguage.German:
				selectedLanguageId = "de";
				break;
			case SystemLanguage.Spanish:
				selectedLanguageId = "es";
				break;
			case SystemLanguage.Japanese:
				selectedLanguageId = "jp";
				break;
			case SystemLanguage.Chinese:
				selectedLanguageId = "ch";
				break;
			case SystemLanguage.Russian:
				selectedLanguageId = "ru";
				break;
			// Devices in any other language get English.
			default:
				selectedLanguageId = "en";
				break;
			}
		}		

		// load the selected language
		Singleton<LanguageManager>.Instance.LoadLanguage(selectedLanguageId);

	}
}
