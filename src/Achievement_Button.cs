/*
 * Shows one achievement tile. OnEnable and checkAchievement ask AchievementManager whether the
 * achievement is unlocked, then pick the real or lock texture and a green or red glow color.
 * Update repeats that check once, after Game_Data reports that the Google Play list has loaded.
 * Releasing the mouse over the tile shows the glow behind it and the tile's wrapped description,
 * unless Game_Data's developer-code check supplies text to show instead.
 */
using UnityEngine;

public class Achievement_Button : MonoBehaviour {
	
	private Game_Data gameData;
	
	public AchID myID;
	public string myText;
	public Texture myTexture;
	public Texture lockTexture;
	public TextMesh achievementText;
	public GameObject backgroundGlow;
	
	Color myBackgroundColor;
	bool checkedGooglePlay;
	
	
	void Awake()
	{
		gameData =  GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	/// <summary>
	/// Word-wraps input into lines of at most lineLength characters, counting a leading space, and
	/// a "@@" word forces a break. Each word is appended with a space before it, so the result
	/// starts with one, which Substring drops. Example: OnEnable's 42-character hint becomes 43
	/// with its space, which is under 46, so it stays on one line.
	/// </summary>
	string ResolveTextSize(string input,int lineLength) {
		var wordsArr=input.Split(' ');
		var line = string.Empty;
		var result = string.Empty;
		
		foreach(var word in wordsArr)
		{
			var tempLine = line;
			if(word=="@@")
			{
				result+=line+"\n";
				line=string.Empty;
				continue;
			}
			else
				tempLine= tempLine+" "+word;
			
			if(tempLine.Length>lineLength)
			{
				result+=line+"\n";
				line=word;
			} else {
				line=tempLine;
			}
		}
		result+=line;
		return result.Substring(1,result.Length-1);
	}
		
	void OnEnable()
	{
		backgroundGlow.SetActive(false);
		achievementText.text = ResolveTextSize("Tap an achievement to see its description.", 46);
		
		checkAchievement();
	}
	
	public void checkAchievement()
	{	
		if(AchievementManager.HasAchievement(myID))
		{
			gameObject.GetComponent<Renderer>().material.mainTexture = myTexture;
			myBackgroundColor = Color.green;
		}
		else
		{
			myBackgroundColor = Color.red;
			gameObject.GetComponent<Renderer>().material.mainTexture = lockTexture;
		}
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		if(!checkedGooglePlay && gameData.googlePlayLoadedFully)
		{
			checkAchievement();
			checkedGooglePlay = true;
		}
	}
	
	void ButtonTouched(bool touched)
	{
		if(!touched)
		{
			if(AchievementManager.HasAchievement(myID))
			{
				AchievementManager.GetAchievement(myID);
			}
			
			// Cleared first so that text left over from an earlier tile cannot pass as developer
			// text after CheckDeveloperCode runs.
			gameData.achievementDevText = string.Empty;
			
			backgroundGlow.SetActive(true);
			backgroundGlow.GetComponent<Renderer>().sharedMaterial.color = myBackgroundColor;
			// One unit further along z than the tile, so the glow sits behind it.
			backgroundGlow.transform.position = new Vector3(gameObject.transform.position.x,gameObject.transform.position.y,gameObject.transform.position.z + 1);
			achievementText.text = ResolveTextSize(myText,46);
			
			gameData.CheckDeveloperCode(myID);
			
			if(gameData.achievementDevText != string.Empty)
			{
				achievementText.text = gameData.achievementDevText;
				backgroundGlow.SetActive(false);
			}
		}
	}
	
	void OnMouseUp()
	{
		ButtonTouched(false);
	}
}
