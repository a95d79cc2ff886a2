/*
 * Stores int, float and string values in PlayerPrefs and, on every write, also records the key in
 * a per-type index so the written keys can be listed later. Each index is a run of string entries
 * named GarvovoPrefsIntKey0, GarvovoPrefsIntKey1 and so on (likewise Float and String), with a
 * count under TotalIntSaved, TotalFloatSaved or TotalStringSaved. The three indexes are kept
 * separate. Reads and deletes go straight to PlayerPrefs and leave the indexes untouched.
 */
using UnityEngine;

/// <summary>
/// Wraps PlayerPrefs and keeps, for each type, a list of keys written, stored as keys
/// "GarvovoPrefs&lt;Type&gt;Key&lt;i&gt;" with a count under "Total&lt;Type&gt;Saved".
/// </summary>
public class GarvovoPrefs : MonoBehaviour
{
		#region Change key function for all types

		/// <summary>
		/// Scans index slots 0 to count-1 for the key. A key already present keeps its slot and the
		/// count, and only its value changes. A new key is appended at slot count and the count
		/// goes up by one. Example: with IntKey0 "a", IntKey1 "b" and TotalIntSaved 2, SetInt("c",
		/// 5) writes IntKey2 "c" and sets the count to 3, while SetInt("a", 7) changes only the
		/// value of a. Each write costs one PlayerPrefs read per existing slot.
		/// </summary>
		public static void SetInt (string key, int value)
		{
				// A zero or missing count means the index is empty, so the key goes straight into
				// slot 0.
				if (PlayerPrefs.GetInt ("TotalIntSaved", 0) > 0) {
						bool isExistOldKey = false;
		
						for (var i = 0; i < PlayerPrefs.GetInt("TotalIntSaved",0); i++) {
								if (PlayerPrefs.GetString ("GarvovoPrefsIntKey" + i) == key) {		

										PlayerPrefs.SetString ("GarvovoPrefsIntKey" + i, key);
										PlayerPrefs.SetInt (key, value);
										isExistOldKey = true;
										break;
								}
						}
						//If never found old key
						if (!isExistOldKey) {
								// The current count is the next free slot, because slots are only
								// ever filled in order 0, 1, 2 with no gaps.
								PlayerPrefs.SetString ("GarvovoPrefsIntKey" + PlayerPrefs.GetInt ("TotalIntSaved",0), key);
								PlayerPrefs.SetInt (key, value);
								// The counter is written with PlayerPrefs directly, so it never
								// appears in the index itself.
								PlayerPrefs.SetInt ("TotalIntSaved", PlayerPrefs.GetInt ("TotalIntSaved",0) + 1);
				
						} 
				} else {
						PlayerPrefs.SetString ("GarvovoPrefsIntKey0", key);
						PlayerPrefs.SetInt (key, value);
						PlayerPrefs.SetInt ("TotalIntSaved", PlayerPrefs.GetInt ("TotalIntSaved",0) + 1);
				}

		}

		/// <summary>
		/// Reads do not consult the index; a key that was never written returns defaultValue.
		/// </summary>
		public static int GetInt (string key, int defaultValue)
		{
				return PlayerPrefs.GetInt (key, defaultValue);
		}

		public static int GetInt (string key)
		{
				return PlayerPrefs.GetInt (key, 0);
		}

		/// <summary>
		/// Uses the same scan-then-append scheme as SetInt, on the Float index.
		/// </summary>
		public static void SetFloat (string key, float value)
		{
				if (PlayerPrefs.GetInt ("TotalFloatSaved",0) > 0) {
						bool isExistOldKey = false;
		
						for (var i = 0; i < PlayerPrefs.GetInt("TotalFloatSaved",0); i++) {
								if (PlayerPrefs.GetString ("GarvovoPrefsFloatKey" + i) == key) {		
										PlayerPrefs.SetString ("GarvovoPrefsFloatKey" + i, key);
										PlayerPrefs.SetFloat (key, value);
										isExistOldKey = true;
										break;
								}
						}
						//If never found old key
						if (!isExistOldKey) {
								PlayerPrefs.SetString ("GarvovoPrefsFloatKey" + PlayerPrefs.GetInt ("TotalFloatSaved",0), key);
								PlayerPrefs.SetFloat (key, value);
								PlayerPrefs.SetInt ("TotalFloatSaved", PlayerPrefs.GetInt ("TotalFloatSaved",0) + 1);
				
						}
				} else {
						PlayerPrefs.SetString ("GarvovoPrefsFloatKey0", key);
						PlayerPrefs.SetFloat (key, value);
						PlayerPrefs.SetInt ("TotalFloatSaved", PlayerPrefs.GetInt ("TotalFloatSaved",0) + 1);
				}
		}

		public static float GetFloat (string key, float defaultValue)
		{
				return PlayerPrefs.GetFloat (key, defaultValue);
		}

		public static float GetFloat (string key)
		{
				return PlayerPrefs.GetFloat (key, 0f);
		}

		/// <summary>
		/// Uses the same scheme on the String index; every player-name edit on the setup screens
		/// goes through here.
		/// </summary>
		public static void SetString (string key, string value)
		{
				if (PlayerPrefs.GetInt ("TotalStringSaved",0) > 0) {
						bool isExistOldKey = false;
		
						for (var i = 0; i < PlayerPrefs.GetInt("TotalStringSaved",0); i++) {
								if (PlayerPrefs.GetString ("GarvovoPrefsStringKey" + i) == key) {		
										PlayerPrefs.SetString ("GarvovoPrefsStringKey" + i, key);
										PlayerPrefs.SetString (key, value);
										isExistOldKey = true;
										break;
								}
						}
						//If never found old key
						if (!isExistOldKey) {
								PlayerPrefs.SetString ("GarvovoPrefsStringKey" + PlayerPrefs.GetInt ("TotalStringSaved",0), key);
								PlayerPrefs.SetString (key, value);
								PlayerPrefs.SetInt ("TotalStringSaved", PlayerPrefs.GetInt ("TotalStringSaved",0) + 1);
				
						}
				} else {
						PlayerPrefs.SetString ("GarvovoPrefsStringKey0", key);
						PlayerPrefs.SetString (key, value);
						PlayerPrefs.SetInt ("TotalStringSaved", PlayerPrefs.GetInt ("TotalStringSaved",0) + 1);
				}
		}

		public static string GetString (string key, string defaultValue)
		{
				return PlayerPrefs.GetString (key, defaultValue);
		}

		public static string GetString (string key)
		{
				return PlayerPrefs.GetString (key, null);
		}

		#endregion

		/// <summary>
		/// Appends a newline and then 50 dashes, so "abc" becomes "abc", a line break and a row of
		/// 50 dashes.
		/// </summary>
		private static string FormatEndingsForTextFile (string toFormat)
		{
				//Adding "\n" to create new line and then make a divider line
				toFormat += "\n";
				for (int i = 0; i < 50; i++) {
						toFormat += "-";
				}

				return toFormat;
		}

		/// <summary>
		/// Only the stored value is removed; the key's slot in its type index still names it.
		/// </summary>
		public static void DeleteKey (string key)
		{
			
				PlayerPrefs.DeleteKey (key);
				
				//We can not delte knowing order so we can not delete GarvovoPrefs system data for deleting key

		}
}
