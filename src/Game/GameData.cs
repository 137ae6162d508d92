/*
 * Keeps one lazily created shared GameData, plus an injectable record-state model, a static
 * test-mode flag and a fresh-install flag.
 */
using TabTale;
using ZenmeNia;

namespace Game
{
	public class GameData
	{
		public static bool TestMode = true;
	
		[Inject]
		public GameRecordStateModel recordStateModel{get;set;} 
		
		
		private static GameData _this;
		public static GameData Instance
		{
			get{
				// The first read creates the object, and later reads return that same one.
				if(_this == null){
					_this = new GameData();
				}
				return _this;
			}
		}
		
		public GameData()
		{
			
		}
		
		public void Init()
		{
		}
		
		//是否是今天新安装的App
		public bool AppIsNewInstalled{get;set;}
	}
}
