/// <summary>
/// Base contract that a list view queries for item count, data and objects. OnNotify sets isDirty,
/// and initialization counts as finished unless overridden.
/// </summary>
public abstract class ListAdapter
{
	public bool isDirty = false;
	public abstract void OnItem(int index, int viewIndex, UnityEngine.GameObject obj);
	public abstract int getCount();
	public abstract object getItem(int index);
	public abstract UnityEngine.GameObject getGameObejct(int index);

	public void OnNotify()
	{
		this.isDirty = true;
	}

	public virtual bool isInitFinish()
	{
		return true;
	}
}
