/*
 * Looks up a Dutch word on nl.wiktionary and fills a Vervoeg record with its forms, which it reads
 * by splitting the raw template text of a page on '|'. FindType downloads the word's raw page and
 * passes the first line that opens a verb stem, noun or adjective-comparison template to the
 * matching parser. The verb stem parser then fetches the separate conjugation page through
 * GetWiktionary_nlverb, so a verb needs two downloads. Each parser writes into the caller's
 * Vervoeg by reference and returns false when an exception occurs.
 */
using System;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.Net;

namespace WordDatabase
{
	public class Wiktionary
	{
		public static bool Get_nlstam(string pn, string Sjabloon, ref Vervoeg vervoeg)
		{
			// Replaces the caller's record, so fields left from earlier use are cleared before
			// parsing.
			vervoeg = new Vervoeg();
			try
			{
				string regel = Sjabloon;
				regel = regel.Replace("[[", "");
				regel = regel.Replace("]]", "");
				regel = regel.Replace("{{pn}}", pn);

				string[] parts = regel.Split('|');

				// regel = "nlstam|3s=verwacht|pt=verwachtte|pv=verwachte|t=verwachten|tv=verwacht|Beh=hebben[[hebben]]<br> [[zijn]]|vdlm=verwacht|verl_dw=|verl_tw=|verl_vorm_mv=";
				// http://nl.wiktionary.org/w/index.php?title=verwachten&action=edit
				if (parts.Length > 1)
				{
					vervoeg.Type = edVervoegenType.VERVOEGEN_WW;
					vervoeg.Woord = parts[1];
				}
				if (parts.Length > 2) vervoeg.OVT = parts[2];
				if (parts.Length > 3) vervoeg.VTT = parts[3];
				// Pronunciation and the separable flag are read only when there are at least nine
				// fields; an empty ninth field makes parts[8][0] throw, and the catch then returns
				// false.
				if (parts.Length > 8)
				{
					vervoeg.IPA1 = parts[5];
					vervoeg.IPA2 = parts[6];
					vervoeg.IPA3 = parts[7];
					vervoeg.scheid = parts[8][0];
				}
				// The result depends on the conjugation page, which is fetched by the headword
				// taken from parts[1].
				if (GetWiktionary_nlverb(vervoeg.Woord, ref vervoeg))
					return true;
			}
			catch (Exception)
			{
			}
			return false;
		}

		public static bool GetWiktionary_nlverb(string word, ref Vervoeg vervoeg)
		{
			try
			{
				string url = string.Format("https://nl.wiktionary.org/w/index.php?title={0}/vervoeging&action=raw", word);

				WebClient wc = new WebClient();
				string html = wc.DownloadString(url);
				Debug.WriteLine(html);

				// Swapping the '|' after the combined auxiliary for '#' keeps it inside one field,
				// so the split does not shift the later indexes.
				string nueva = html.Replace(@"hebben-zijn|", @"hebben-zijn#");
				nueva = nueva.Replace("[[", "");
				nueva = nueva.Replace("]]", "");

				// voorbeelden[0] holds all text before the first '|', so the template must open
				// before any other '|' on the page; otherwise no field is filled, yet true is
				// still returned.
				string[] voorbeelden = nueva.Split('|');

				//{{nlverb|inzaaien|inzaaien|||Beh=hebben|OTTT=inzaait|OVT=zaaide|VTT=ingezaaid}}
				if (voorbeelden.Length > 1 && voorbeelden[0].Contains("-nlverb-"))
				{
					vervoeg.Type = edVervoegenType.VERVOEGEN_WW;
					if (voorbeelden.Length >= 2)
						vervoeg.Woord = voorbeelden[1];
					if (voorbeelden.Length >= 3)
						vervoeg.OTT1 = voorbeelden[2];
					if (voorbeelden.Length >= 4)
					{
						vervoeg.OTT2 = voorbeelden[3];
						// The test looks at the whole page, not one field: any occurrence of "3ev"
						// leaves OTT3 unset.
						if (nueva.Contains("3ev"))
						{
							// voorbeelden[3] = 3ev
							// OTT3 dan nog niet beschikbaar
						}
						else if (voorbeelden.Length >= 5)
							vervoeg.OTT3 = voorbeelden[4];
					}
					if (voorbeelden.Length >= 6)
						vervoeg.OVT = voorbeelden[5];
					if (voorbeelden.Length >= 7)
						vervoeg.OTTT = voorbeelden[6];
					if (voorbeelden.Length >= 8)
					{
						// "zijn" is tested first, so a field holding "hebben-zijn#..." gives 'Z'.
						if (voorbeelden[7].Contains("zijn"))
							vervoeg.HELP = 'Z';
						else if (voorbeelden[7].Contains("hebben"))
							vervoeg.HELP = 'H';
						else
							vervoeg.HELP = '0';
					}
					if (voorbeelden.Length >= 9)
						vervoeg.VTT = voorbeelden[8];
				}

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}


		public static bool Get_nlnoun(string pn, string regel, ref Vervoeg vervoeg)
		{
			try
			{
				regel = regel.Replace("{{pn}}", pn);
				regel = regel.Replace("[[", "");
				regel = regel.Replace("]]", "");

				Debug.WriteLine(regel);
				string[] parts = regel.Split('|');
				//==================================================================================
				//    {{-nlnoun-|lemma=lacune|lacunes||lacuna|lacunae|ls}}
				if (parts.Length == 5 || parts.Length == 6) // parts.Length==6 vanaf 21-3-2011
				{
					// Only a split of exactly five or six fields is accepted; any other count
					// returns false and, unlike the verb stem parser, leaves the record untouched.
					vervoeg.Type = edVervoegenType.VERVOEGEN_ZNW;
					vervoeg.Woord = parts[1];
					vervoeg.OTT1 = parts[2];
					vervoeg.OTT2 = parts[3];
					vervoeg.OTT3 = parts[4];
					return true;
				}
			}
			catch (Exception)
			{
			}
			return false;
		}


		public static bool Get_adjcomp(string pn, string regel, ref Vervoeg vervoeg)
		{
			try
			{
				regel = regel.Replace("{{pn}}", pn);

				Debug.WriteLine(regel);
				string[] parts = regel.Split('|');
				//==================================================================================
				// {{adjcomp
				// |mv=zwarte
				// |mvi=zwart
				// |pr=zwarter
				// |2v=zwartst
				// |2vi=zwarts
				// |vr=zwartere
				// }}
				if (parts.Length == 7)
				{
					// Needs exactly seven fields, as in the multi-line block above; brackets are
					// not stripped and each value keeps its key and line break, e.g. OTT1 becomes
					// "mv=zwarte" followed by a newline.
					vervoeg.Type         = edVervoegenType.vervoegenBvnw;
					vervoeg.Woord        = pn;
					vervoeg.OTT1         = parts[1];
					vervoeg.OTT2         = parts[2];
					vervoeg.OTT3         = parts[3];
					vervoeg.OVT          = parts[4];
					vervoeg.OTTT         = parts[5];
					vervoeg.VTT          = parts[6];
					return true;
				}

			}
			catch (Exception)
			{
			}
			return false;
		}



		public static bool FindType(string word, out Vervoeg vervoeg)
		{
			vervoeg = new Vervoeg();
			try
			{
				string url = string.Format("https://nl.wiktionary.org/w/index.php?title={0}&action=raw", word);

				WebClient wc = new WebClient();
				string html = wc.DownloadString(url);
				string[] regels = html.Split('\n');

				string original = word;

				foreach (string regel in regels)
				{
					// The first matching line decides; the noun and verb stem branches return true
					// whatever their parser reports.
					if (regel.StartsWith("{{-nlstam-"))
					{
						Get_nlstam(original, regel, ref vervoeg);
						return true;
					}

					if (regel.StartsWith("{{-nlnoun-"))
					{
						Get_nlnoun(original, regel, ref vervoeg);
						return true;
					}

					if (regel.StartsWith("{{adjcomp"))
					{
						// The adjective template spans several lines, so the block is cut from the
						// full page text, from this line through the first "}}" after it, or to
						// the end if there is none.
						int start = html.IndexOf(regel);
						int end = html.IndexOf("}}", start);
						string blok = end < 0 ? html.Substring(start) : html.Substring(start, end + 2 - start);
						return Get_adjcomp(original, blok, ref vervoeg);
					}
				}
			}
			catch
			{
			}

			return false;
		}
	}

}
