using UnityEngine;
using System;
using System.IO;

// Needed for lists
using System.Collections.Generic;

public class File_IO : MonoBehaviour {
	Dictionary<string, string> fileData;
	
	string path = "";
	
	public TextAsset storyFile;
	
	void Awake () {
		// Create the dictionary
		fileData = new Dictionary<string, string>();
		
		// Set the current directory
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			path = Application.dataPath + "/";
		}
		else
		{
			path = Application.persistentDataPath + "/";
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public string GetData(string filename) {
		// Check to see if we have already loaded this data before
		if(fileData.ContainsKey(filename)) {
			return fileData[filename];
		}
		
		StreamReader sr = null;
		string dataToReturn = string.Empty;
		string data = string.Empty;
		
		// Story.txt is always read from the bundled TextAsset, never from disk.
		if(filename != "Story.txt")
		{
			//Stores filepath for reading and writing
			FileInfo fi = new FileInfo(path + filename);
			if (fi == null)
				return string.Empty;
			//cannot find file at specified filepath
			if(!fi.Exists) {
				// A missing file returns empty and is not cached, so a later call checks disk
				// again.
				return string.Empty;
			}
	
			// Now move on to reading the data of the file
			sr = File.OpenText(path + filename);
			data = sr.ReadToEnd();
		}
		else
		{
			// Load the Story from the TextAsset
			data = storyFile.text;
		}
		
		// Split the data based on and ignore comments in the file
		string[] actualData = data.Split('\n');
		bool endOfData = false;
		for(int i = 0; i < actualData.Length; i++) {
			// Ignore the line if it's empty or if it's a comment
			while(actualData[i].Trim() == string.Empty || actualData[i].StartsWith("//")) {
				// Make sure we don't overflow the string length
				if(i < actualData.Length - 1) {
					i++;
				}			
				else {
					// Trailing blank or comment lines end the loop without adding anything.
					endOfData = true;
					break;
				}
			}
			
			if(endOfData) {
				break;
			}
			
			// Kept lines are trimmed and joined with single newlines, so "a\n\n//x\nb " gives
			// "a\nb".
			if(dataToReturn != string.Empty) {
				dataToReturn += "\n";
			}
			
			dataToReturn += actualData[i].Trim();
		}
		
		// Close the data stream
		if(filename != "Story.txt" && sr != null) {
			sr.Close();
		}
		
		// Store the data in a dictionary for quicker access later
		fileData[filename] = dataToReturn;
		
		return fileData[filename];
	}
	
	public void SaveData(string fileName, string theData) {
		StreamWriter sw = new StreamWriter(path + fileName);
		sw.Write(theData);
		sw.Close();
		
		// The cache drops the file, so GetData reads it back stripped, as after a restart.
		fileData.Remove(fileName);
	}
}
