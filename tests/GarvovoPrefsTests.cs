/*
 * Checks how GarvovoPrefs tracks keys in PlayerPrefs. Each int key gets one index entry
 * (GarvovoPrefsIntKeyN), counted by TotalIntSaved. Setting a key again, or setting it after
 * DeleteKey, adds no entry. Strings are counted the same way, an unknown string reads as null, and
 * saved values survive reassigning persistentDataPath.
 */
using UnityEngine;
using Xunit;

public class GarvovoPrefsTests
{
    [Fact]
    public void KeepsOneIndexPerKeyAndTheIndexOutlivesDeleteKey()
    {
        TestGame.Fresh();

        GarvovoPrefs.SetInt("MusicOn", 0);
        GarvovoPrefs.SetInt("MusicOn", 1);
        GarvovoPrefs.SetInt("SoundOn", 0);
        Assert.Equal(2, PlayerPrefs.GetInt("TotalIntSaved", 0));
        Assert.Equal("MusicOn", PlayerPrefs.GetString("GarvovoPrefsIntKey0"));
        Assert.Equal("SoundOn", PlayerPrefs.GetString("GarvovoPrefsIntKey1"));
        Assert.Equal(1, GarvovoPrefs.GetInt("MusicOn"));

        GarvovoPrefs.DeleteKey("MusicOn");
        // DeleteKey drops the value, so the given default 5 comes back, yet the count below stays
        // 2.
        Assert.Equal(5, GarvovoPrefs.GetInt("MusicOn", 5));
        GarvovoPrefs.SetInt("MusicOn", 0);
        Assert.Equal(2, PlayerPrefs.GetInt("TotalIntSaved", 0));

        GarvovoPrefs.SetString("GuestName", "Ann");
        Assert.Null(GarvovoPrefs.GetString("Unknown"));
        Assert.Equal("Ann", GarvovoPrefs.GetString("GuestName"));

        // Kept in the data folder, so a restart reads them back.
        Application.persistentDataPath = Application.persistentDataPath;
        Assert.Equal("Ann", GarvovoPrefs.GetString("GuestName"));
        Assert.Equal(1, PlayerPrefs.GetInt("TotalStringSaved", 0));
    }
}
