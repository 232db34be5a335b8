/*
 * Loads the text resource LanguageSystem and looks up words in it by language and key. Awake
 * splits it into lines and collects the language codes written in angle brackets. Init turns the
 * saved selectedLang into a window of line indices, treating each language block as WordCount + 2
 * lines long. takeData returns the quoted text of the [key] line that falls inside that window.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class LanguageSystem : MonoBehaviour
{
		private string[] LinesS;
		private List<string> Languages = new List<string> ();
		private List<string> Lines = new List<string> ();
		private List<int> Ranking = new List<int> ();
		private string LangSystemPath = "LanguageSystem";
		/// <summary>
		/// Sets the block size: block k starts at line k * (34 + 2) = k * 36.
		/// </summary>
		private static int WordCount = 34;

		//!! NOT !! Diger dillerin diziliminden emin olun
		private int langStart;
		//!! NOT !! Diger dillerin diziliminden emin olun
		private int langEnd;

		private string NewWord;
		private string availableLang;

		void Awake ()
		{
				TextAsset mytxtData = Resources.Load (LangSystemPath) as TextAsset;
				LinesS = mytxtData.text.Split ('\n'); // Satirlara ayirma

				foreach (string child in LinesS) {
						Lines.Add (child);
				}
		
				string textToSearch = mytxtData.text;
				// Matches two or three characters between < and >. Any such text anywhere in the
				// file is taken as a language code, in file order, once its brackets are removed.
				string patternToSearch = "<..?.>";

				Regex regexObj = new Regex (patternToSearch);

				MatchCollection matchResults = regexObj.Matches (textToSearch);

				foreach (System.Text.RegularExpressions.Match match in matchResults) {
						string duz = match.Value;
						duz = duz.Replace ("<", string.Empty);
						duz = duz.Replace (">", string.Empty);
						Languages.Add (duz);
				}

				// Sıralı listeleri olustur
				for (int i = 0; i < Languages.Count; i++) {
						foreach (string child in Lines) {
								if (child.Contains ("<" + Languages [i] + ">")) {
										Ranking.Add (Lines.IndexOf (child));
								}
						}
				}

		Init ();

		}

	void Init(){
		availableLang = PlayerPrefs.GetString ("selectedLang");

		foreach (string child in Languages) {
			if (child == availableLang) {
				langStart=Languages.IndexOf(child) * (WordCount + 2);
				langEnd=langStart+WordCount+1;
			}
		}
	}



		// Kelimeyi secer
		public string takeData (string word)
		{
			// Re-reads the saved language on every call, so a change in PlayerPrefs applies to the
			// next lookup. If no line inside the window holds [word], NewWord is left as it was
			// and the previous result is returned.
			Init ();

		// [Word]
		foreach (string child in Lines) {
						if (child.Contains ("[" + word + "]")) {
								CalculateData (word);
						}
				}
				return NewWord;
		}


		private void CalculateData (string value)
		{
				foreach (string child in Lines) {
						if (child.Contains ("[" + value + "]")) {
								// Searching from langStart + 1 finds the first copy of this exact
								// line at or after the window, so a key repeated in every block
								// resolves to the selected block. The range check drops a hit that
								// lies in a later block.
								int key = Lines.IndexOf (child, langStart + 1);
								if (key > langStart && key < langEnd) {
										string s = Lines [key];
										// Keeps the text between the first and last double quote;
										// a line holding "abc" yields abc.
										var half = s.Substring (s.IndexOf ("\"") + 1, s.LastIndexOf ("\"") - s.IndexOf ("\"") - 1);
										NewWord = half;
								}
						}
				}
		}
		
}
