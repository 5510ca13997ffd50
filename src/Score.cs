/*
 * Holds a best score for each of five stages, all starting at 0, and shares them through the
 * static instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class Score : MonoBehaviour{
    public static Score instance;
	public List<int> stageScore;

	void Awake(){
        instance = GetComponent<Score>();
		stageScore = new List<int>();
		for(int i=0; i<5; i++){
			stageScore.Add(0);
		}
	}
}
