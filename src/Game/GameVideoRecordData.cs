/*
 * Holds the saved video state: player and ranked video string lists, the newest video and a save
 * string. All three name methods return the same state name, and Clone copies only SaveStr,
 * leaving new empty lists.
 */
using System.Collections.Generic;
using UnityEngine;
using TabTale;

namespace Game 
{
	public class GameVideoRecordData:IStateData
	{
		public List <string> myRecordVideoList = new List<string>();

		public List <string> RankVideoList = new List <string>();

		public string newestVideo = string.Empty;

		public string SaveStr = string.Empty;

		public GameVideoRecordData(){
		}
		public string GetStateName()
		{
			return "GameVideoState";
		}
		
		public override string ToString()
		{
			return "GameVideoState";
		}
		
		public string ToLogString() 
		{
			return "GameVideoState";
		}
		
		public IStateData Clone()
		{
			return new GameVideoRecordData() {
				SaveStr = this.SaveStr
			};
		}
	}
}
