/*
 * Feeds level data into a recycled list view. OnItem binds a message to the UI_LevelItem on a
 * reused view slot and records which component shows each data index. Until initialization
 * finishes, each bound item starts an entrance animation with onAnimaEvent as its callback, and
 * animaCount tracks the pending ones. At zero, isInit is set and OnNotify marks the adapter dirty.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameLevelAdapter : ListAdapter
{
	/// <summary>
	/// Caches components per view slot, so GetComponent runs only the first time a slot is seen.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, UI_LevelItem> scripts = new System.Collections.Generic.Dictionary<int, UI_LevelItem>();

	public System.Collections.Generic.List<ModelLevelSimpleMessage> messages;

	private UI_LevelItem temp;

	/// <summary>
	/// Maps a data index to the component that last displayed it; getGameObejct reads from this.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, UI_LevelItem> itemsByIndex = new System.Collections.Generic.Dictionary<int, UI_LevelItem>();

	private CustomGrid mGrid;

	private int animaCount = 0;

	private bool isInit = false;

	public GameLevelAdapter(System.Collections.Generic.List<ModelLevelSimpleMessage> messages, CustomGrid grid)
	{
		this.mGrid = grid;
		this.messages = messages;
	}

	public override void OnItem(int index, int viewIndex, UnityEngine.GameObject obj)
	{
		if (this.scripts.ContainsKey(viewIndex))
		{
			this.temp = this.scripts[viewIndex];
		}
		else
		{
			this.temp = obj.GetComponent<UI_LevelItem>();
			this.scripts.Add(viewIndex, this.temp);
		}
		if (this.itemsByIndex.ContainsKey(index))
		{
			this.itemsByIndex[index] = this.temp;
		}
		else
		{
			this.itemsByIndex.Add(index, this.temp);
		}
		if (this.temp != null)
		{
			this.temp.bindMessage(this.messages[index]);
			// With three items bound before init, animaCount reaches 3, and only the third
			// onAnimaEvent call sets isInit.
			if (!this.isInitFinish())
			{
				this.animaCount++;
				this.temp.PlayAnima(viewIndex, obj.transform.localPosition.y, new CallBack_Void(onAnimaEvent));
			}
			else
			{
				// After init, the tween is disabled so a rebound slot does not replay its
				// entrance.
				this.temp.GetComponent<TweenPosition>().enabled = false;
			}
		}
	}

	public override int getCount()
	{
		return this.messages.Count;
	}

	public override object getItem(int index)
	{
		return this.messages[index];
	}

	public override UnityEngine.GameObject getGameObejct(int index)
	{
		if (this.itemsByIndex.ContainsKey(index))
		{
			return this.itemsByIndex[index].gameObject;
		}
		
		return null;
	}

	public override bool isInitFinish()
	{
		return isInit;
	}

	public void onAnimaEvent()
	{
		animaCount--;
		if (animaCount <= 0)
		{
			isInit = true;
			OnNotify();
		}
	}
}
