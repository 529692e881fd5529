/*
 * Fills five HUD text meshes from the current save file whenever UpdateText is called. In
 * challenge mode only the time field is used, showing a fixed label, and the other four fields are
 * blanked.
 */
using UnityEngine;

public class InterfaceText : MonoBehaviour{
    private Game_Data gameData;

    public TextMesh percent;
    public TextMesh runes;
    public TextMesh time;
    public TextMesh spells;
    public TextMesh deaths;


    void Awake(){
        gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
    }

	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Must be called again to refresh the text, since Update does nothing. The totals of 20 runes
    /// and 12 spellbooks are literals that must match the game content. Percentage, time and deaths
    /// are read directly from the save.
    /// </summary>
    public void UpdateText(){
        
        //挑戰模式時
        if(gameData.inChallengeMode){
            time.text = "Challenge Mode!";

            percent.text = string.Empty;
            runes.text = string.Empty;
            spells.text = string.Empty;
            deaths.text = string.Empty;
        }
        //一般模式時 (左上角是通關度 右上角是時間 下方是收集到的罕見水晶、已經取得的技能)
        else{
            percent.text = "Complete: " + gameData.SaveFile().getPercentage().ToString() + "%";
            runes.text = "Runes: " + gameData.SaveFile().getRunesCollected().Count.ToString() + " / 20";
            time.text = "Time: " + gameData.SaveFile().getTimePlayed_str();
            spells.text = "Spellbooks: " + gameData.SaveFile().spellsUnlocked.Count.ToString() + " / 12";
            deaths.text = "Deaths: " + gameData.SaveFile().getDeaths().ToString();
        }
    }

    
}
