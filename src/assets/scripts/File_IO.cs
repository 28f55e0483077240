/*
 * Reads and writes named text data through a cache keyed by filename. GetData returns a cached
 * entry if there is one. Otherwise it loads the text from PlayerPrefs on the web player, from a
 * file under the base path elsewhere, or from the storyFile asset for Story.txt. It then strips
 * blank lines and lines starting with //, caches the result and returns it. SaveData writes to the
 * same store and replaces the cache entry, so later reads get the saved text without loading
 * again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class File_IO : MonoBehaviour {
	
	
	Dictionary<string, string> fileData;
	
	
	public TextAsset storyFile;
	
	string path;
	
	// Use this for initialization
	void Awake () {
		fileData = new Dictionary<string, string>();
		
		
		
		if(Application.platform==RuntimePlatform.WindowsEditor ||
			Application.platform==RuntimePlatform.OSXEditor){
			// In the editor, files sit beside the project assets; built players use the per-user
			// persistent data folder.
			path = Application.dataPath + "/";
		}else{
    		path = Application.persistentDataPath + "/";
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public string GetData(string filename){
		
		
		if(fileData.ContainsKey(filename)){
			return fileData[filename];
			
		}
		
		
		
		StreamReader reader = null;
		
		string theData = string.Empty;
		
		string fileContents;
		
		//load the file
		
		//story always reads from this file
		if(filename!="Story.txt"){
			
			if(Application.isWebPlayer){
				
				if(PlayerPrefs.HasKey(filename)){
					fileContents = PlayerPrefs.GetString(filename);
				}else{
					// Missing data returns an empty string and is not cached, so the next call
					// tries the load again.
					return string.Empty;
				}
			}else{
		
			    FileInfo theSourceFile = new FileInfo (path + filename);
		
				if(theSourceFile == null)
				{
					return string.Empty;
				}
			
				if(!theSourceFile.Exists){
					return string.Empty;
				}
			
		        reader= new StreamReader(path + filename);
		        fileContents = reader.ReadToEnd();
			}
		}else{
			fileContents = storyFile.text;
		}
		
		
		//remove comments
		string[] lines = fileContents.Split("\n"[0]);
		
		for(int i=0; i<lines.Length; ++i){
			
			// Skips runs of empty or // lines. At the last line it moves i past the end so the
			// check below ends the loop. For example, the lines "a", "//x", "" and "b" yield
			// "a\nb".
			while(lines[i]==string.Empty||lines[i].StartsWith("//")){
				if(i<lines.Length-1){
					++i;
				}else{
					i=lines.Length;
					break;
				}
			}
			
			if(i>=lines.Length) break;
			
			// A newline goes before each kept line except the first, so the result has no trailing
			// newline.
			if(theData!=string.Empty) theData+="\n";
			theData+=lines[i];
			
		}
		
		if(filename!="Story.txt"){
			if(reader!=null)reader.Close();
		}
		
		fileData[filename]=theData;
		
		return fileData[filename];
	}
	
	public void SaveData(string fileName, string theData){
		
		if(Application.isWebPlayer){
			
			PlayerPrefs.SetString(fileName, theData);
			
		}else{
		
			StreamWriter sw = new StreamWriter(path + fileName);
			//output the game data
			sw.Write(theData);
		
			sw.Close();
		}
		
		fileData[fileName]=theData;
		
	}
	
	
	
}
