/*
 * Splits a text asset into words, keeps them in one flat list and in buckets keyed by word length,
 * and hands out random words of a requested length. The constructor fills both stores and records
 * the longest length, which pickWord needs for its fallback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WordHandler {
	
	// create a dictionary of the words in the text file
	private Dictionary<int, ArrayList> wordDict;
	public TextAsset myTextFile;
	private ArrayList myWords = new ArrayList();
	private int maxLengthWord=0;
	// Use this for initialization
	public WordHandler (TextAsset textFile)
	{
		wordDict = new Dictionary<int, ArrayList>();
		myTextFile = textFile;
		
		char[] delimiters = {' ', ',', '.', ':', '\t','\n'};
		// Neighbouring delimiters produce empty strings, which are kept in a length-0 bucket.
		string [] words = myTextFile.text.Split(delimiters);
		foreach (string word in words) {
			string trimmedWord = word.Trim();
			myWords.Add(trimmedWord);
			ArrayList tempList;
			if(wordDict.TryGetValue(trimmedWord.Length,out tempList)) {
				tempList.Add(trimmedWord);
				wordDict[trimmedWord.Length] = tempList;
			}
			else {
				tempList = new ArrayList();
				tempList.Add(trimmedWord);
				wordDict.Add(trimmedWord.Length,tempList);
			}
			if(trimmedWord.Length>maxLengthWord)
				maxLengthWord=trimmedWord.Length;
		}
	}
	
	void Start () {
		
	}
	 public string pickWord(int size) {
		string returnWord=string.Empty;
		// This also stops the downward search below.
		if(size<=0) return string.Empty;
		ArrayList tempList;
		if (wordDict.TryGetValue(size,out tempList)) {
			int randomInt = Random.Range(0, tempList.Count);
			returnWord=tempList[randomInt].ToString();
		} else if (size>maxLengthWord) {
			tempList = wordDict[maxLengthWord];
			int randomInt = Random.Range(0, tempList.Count);
			returnWord=tempList[randomInt].ToString();
		} else {
			// With words of lengths 3 and 5, a request for 4 finds no bucket and retries with 3.
			returnWord=pickWord(size - 1);
		}
		return returnWord;
	}

	public int maxSize() {
		int max = 0;
		foreach( string curWord in myWords ){
			if ( curWord.Length > max )
				max = curWord.Length;
		}
		return max;
	}
}
