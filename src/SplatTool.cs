/*
 * Splat collects every ArmyStatus whose playerName is "AA", then stops each one's coroutines and
 * starts its SplatSelf coroutine by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class SplatTool : MonoBehaviour {
	public void Splat(){
		ArmyStatus[] allsoldiers=FindObjectsOfType<ArmyStatus>();
		List<ArmyStatus> mysoldiers=new List<ArmyStatus>();
		for(int i=0,lengthi=allsoldiers.Length;i<lengthi;i++){
			if(allsoldiers[i].playerName=="AA"){
				mysoldiers.Add(allsoldiers[i]);
			}
		}
		for(int i=0,lengthi=mysoldiers.Count;i<lengthi;i++){
			mysoldiers[i].StopAllCoroutines();
			mysoldiers[i].StartCoroutine("SplatSelf");
		}
	}
}
