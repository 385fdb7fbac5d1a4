/*
 * Periodically checks whether the first player is in straight, unblocked sight along this object's
 * grid row or column. It raises OnPlayerVisible with that avatar, or otherwise OnNoPlayer with
 * null. The first check comes 2 seconds after enabling and later ones every TimeToCheck seconds.
 */
using UnityEngine;
using System;
using P8Core;

public class OnViewPlayer : P8Component
{

	public event Action<Avatar> OnPlayerVisible;
	public event Action<Avatar> OnNoPlayer;
	public GridController _gridController;
    public float TimeToCheck = 0.16f;
	public GridController GridController
	{
		get
		{
			if(_gridController == null)
			{
				_gridController = GetComponent<GridController>();
			}
			return _gridController;
		}
	}

	void OnEnable()
	{
        // Delays the first check 2 seconds after each enable; UpdateByTime then switches to
        // TimeToCheck.
        TimeToUpdate = 2f;
        ResetUpdatedTime();
	}


	protected override void UpdateByTime (float time)
	{
		base.UpdateByTime (time);

		Vector2 pos_GR = GridController.CurrentGridPosition;
		Avatar p1 = AvatarManager.SINGLETON.Player0;
		bool somebodyWasSeen = false;
		if(AvatarIsVisible(ref pos_GR, p1))
		{
			somebodyWasSeen = true;
			if(OnPlayerVisible != null)
			{
				OnPlayerVisible(p1);
			}
		}

		if(!somebodyWasSeen)
		{
			if(OnNoPlayer != null)
			{
				OnNoPlayer(null);
			}
		}

        TimeToUpdate = TimeToCheck;
	}

	/// <summary>
	/// Only players on the same row or column can be seen. The scan runs along the axis that
	/// differs.
	/// </summary>
	private bool AvatarIsVisible(ref Vector2 pos_GR, Avatar avatar)
	{
		Vector2 avatarPos_GR = avatar.GridController.CurrentGridPosition;
		if(UTILS.SameRow(avatarPos_GR, pos_GR))
		{
			return IsColWay(ref avatarPos_GR, ref pos_GR);
		}
		else if(UTILS.SameCol(avatarPos_GR, pos_GR))
		{
			return IsRowWay(ref avatarPos_GR, ref pos_GR);
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Walks from the cell after this object toward the player and fails on the first busy cell.
	/// Neither end cell is checked. Example: self at column 2 and player at column 6 check columns
	/// 3, 4 and 5.
	/// </summary>
	private bool IsColWay(ref Vector2 petPos_GR, ref Vector2 pos_GR)
	{
		bool res = true;
		int dir = Math.Sign(petPos_GR.x - pos_GR.x);
		int row = (int)pos_GR.y;

		int col = (int)pos_GR.x + dir;
		int end = (int)petPos_GR.x;

		while(res && col != end)
		{
			res = !Grid.Model.IsBusy(col, row);
			col += dir;
		}
		return res;
	}

	private bool IsRowWay(ref Vector2 petPos_GR, ref Vector2 pos_GR)
	{
		bool res = true;
		// Unlike IsColWay, equal rows give a direction of 1 instead of 0.
		int dir = petPos_GR.y - pos_GR.y < 0 ? -1 : 1;
		int row = (int)pos_GR.y + dir;

		int col = (int)pos_GR.x;
		int end = (int)petPos_GR.y;

		while(res && row != end)
		{
			res = !Grid.Model.IsBusy(col, row);
			row += dir;
		}
		return res;
	}
}
