/*
 * Wraps the saved video state. Each setter and mutator changes the data and then calls Save, so
 * every change is persisted at once.
 */
using System;
using System.Collections.Generic;
using TabTale;
using UnityEngine;
using Game;
namespace Game
{
	public class GameVideoRecordModel : StateModel<GameVideoRecordData> 
	{
		public GameVideoRecordModel()
		{
		}

		public List <string> MyRecordVideoList {
			get{
				return _data.myRecordVideoList;
			}
			set {
				_data.myRecordVideoList = value;
				Save();
			}
		}

		public List <string> RankVideoList {
			get{
				return _data.RankVideoList;
			}
			set {
				_data.RankVideoList = value;
				Save();
			}
		}

		public void UpdateMyVideo(string newData , int index){
			// Out-of-range indexes are ignored without saving. For example, with three entries,
			// index 3 or -1 returns.
			if(MyRecordVideoList.Count - 1 < index || index < 0){
				return ;
			}
			MyRecordVideoList[index] = newData;
			Save();
		}

		public void UpDateRankVideo(string newData , int index){
			if(RankVideoList.Count - 1 < index || index < 0){
				return ;
			}
			RankVideoList[index] = newData;
			Save();
		}

		/// <summary>
		/// 添加我自己的视频
		/// </summary>
		/// <param name="playerVideoData">Player video data.</param>
		public void AddMyRankVideo(string playerVideoData)
		{
			_data.myRecordVideoList.Add(playerVideoData);
			Save();
		}

		/// <summary>
		/// 移除保存的带索引的视频
		/// </summary>
		/// <param name="pIndex">P index.</param>
		public void RemoveMyRankVideo(int pIndex)
		{
			// Unlike the update methods, this does no bounds check, so a bad index throws
			// ArgumentOutOfRangeException.
			_data.myRecordVideoList.RemoveAt(pIndex);
			Save();
		}

		public string GetMyNewVideo()
		{
			// The last added entry counts as newest. A null or empty list returns string.Empty.
			if(this._data.myRecordVideoList == null ||this._data.myRecordVideoList.Count <=0)
			{
				return string.Empty;
			}
			return _data.myRecordVideoList[_data.myRecordVideoList.Count-1];
		}

		public string MyNewestVideo {
			get{
				return _data.newestVideo;
			}
			set {
				_data.newestVideo = value;
				Save();
			}
		}
	}
}
