/*
 * Routes events by a string tag through a static table that holds one combined delegate per tag.
 * addListener appends to a tag's chain, removeListener subtracts from it, and dispatcherEvent
 * calls the whole chain with a null sender. Dispatch goes by its tag argument, not by e.tag; the
 * subclasses below set their own tag in the constructor.
 */
using System.Collections.Generic;

// An event, named by its tag, passed to the listeners of that tag.
public class GameEvent
{
    public string tag;

    public GameEvent(string tag)
    {
        this.tag = tag;
    }
}

public delegate void OnGameEvent(object sender, GameEvent e);

public static class GameEventDispatcher
{
    private static Dictionary<string, OnGameEvent> listeners = new Dictionary<string, OnGameEvent>();

    public static void addListener(string tag, OnGameEvent listener)
    {
        OnGameEvent all;
        listeners.TryGetValue(tag, out all);
        // TryGetValue leaves all null for a new tag, and null + listener is just listener. Adding
        // the same listener twice makes it run twice.
        listeners[tag] = all + listener;
    }

    public static void removeListener(string tag, OnGameEvent listener)
    {
        OnGameEvent all;
        // Taking away the last listener stores null under the tag, which is why dispatch checks
        // for null. Taking away a listener that is not in the chain leaves the chain as it was.
        if (listeners.TryGetValue(tag, out all)) listeners[tag] = all - listener;
    }

    public static void dispatcherEvent(string tag, GameEvent e)
    {
        OnGameEvent all;
        if (listeners.TryGetValue(tag, out all) && all != null) all(null, e);
    }
}

// An item's count changed.
public class ItemCountChangeEvent : GameEvent
{
    public ItemID itemId;

    public ItemCountChangeEvent(ItemID itemId) : base("ItemCountChangeEvent")
    {
        this.itemId = itemId;
    }
}

// An item's level changed.
public class ItemUpgradeEvent : GameEvent
{
    public ItemID itemId;

    public ItemUpgradeEvent(ItemID itemId) : base("ItemUpgradeEvent")
    {
        this.itemId = itemId;
    }
}
