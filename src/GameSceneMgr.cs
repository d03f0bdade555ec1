using UnityEngine;

/// <summary>
/// Starts a match (boats, name tags, AI markers, passengers on the water, the clock) and clears it
/// again when it ends.
/// </summary>
public class GameSceneMgr : SingletonNoMono<GameSceneMgr> {
	//开始游戏
	public void StartGame(int _aiCount) {
		GamePanel _gamePanel = UIManage.Instance.GetPanel("GamePanel") as GamePanel;
		PlayerCreateMgr.Instance.CreateBoats(_aiCount);
		_gamePanel.CreatePlayerNameItem(PlayerCreateMgr.Instance.pPlayer);
		for(int i = 0; i < PlayerCreateMgr.Instance.pLstAIPlayer.Count; i++) {
			AIPlayer _ai = PlayerCreateMgr.Instance.pLstAIPlayer[i];
			_gamePanel.CreatePlayerNameItem(_ai);
			_gamePanel.CreateAIIconItem(_ai);
		}
		if(GlobalMgr.Instance.pIsAddPeople) {
			_gamePanel.ShowAddPeopleEff();
		}
		_gamePanel.StarGame();
		//开局水面上放100人
		ItemCreateMgr.Instance.InitWaterPeople(100);
	}

	//比赛结束回收：船、人物、名牌和图标，以及道具标记
	public void Recycle() {
		PlayerCreateMgr.Instance.Recycle();
		ItemCreateMgr.Instance.Recycle();
		(UIManage.Instance.GetPanel("GamePanel") as GamePanel).Recycle();
		GlobalMgr.Instance.pIsSpeedUp = false;
		GlobalMgr.Instance.pIsSuper = false;
		GlobalMgr.Instance.pIsShield = false;
	}
}
