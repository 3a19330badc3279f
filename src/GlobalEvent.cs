/*
 * Per-type publish and subscribe hub for JsonData updates, with one private event for each of four
 * GameEventType values. AddEvent attaches a handler to the event chosen by type, RemoveEvent
 * detaches it, and SendEvent invokes that event's handlers synchronously with the given data.
 * Types outside the four cases are ignored by all three methods. Singleton owns one instance,
 * created in Awake, and exposes these methods through its own AddEvent, RemoveEvent and SendEvent.
 */
using System;
using LitJson;

public class GlobalEvent
{
    private event Action<JsonData> SPAR_UPDATE;

    private event Action<JsonData> GOLD_UPDATE;

    private event Action<JsonData> ACTION_UPDATE;

    private event Action<JsonData> FIGHT_UPDATE;

    /// <summary>
    /// Adding the same handler twice makes it run twice per SendEvent. One RemoveEvent then removes
    /// only one copy.
    /// </summary>
    public void AddEvent(GameEventType type, Action<JsonData> action)
    {
        switch (type)
        {
            case GameEventType.spar:
                if (null == SPAR_UPDATE)
                {
                    SPAR_UPDATE = action;
                }
                else
                {
                    SPAR_UPDATE += action;
                }
                break;
            case GameEventType.gold:
                if (null == GOLD_UPDATE)
                {
                    GOLD_UPDATE = action;
                }
                else
                {
                    GOLD_UPDATE += action;
                }
                break;
            case GameEventType.action:
                if (null == ACTION_UPDATE)
                {
                    ACTION_UPDATE = action;
                }
                else
                {
                    ACTION_UPDATE += action;
                }
                break;
            case GameEventType.fight:
                if (null == FIGHT_UPDATE)
                {
                    FIGHT_UPDATE = action;
                }
                else
                {
                    FIGHT_UPDATE += action;
                }
                break;
        }
    }

    public void RemoveEvent(GameEventType type, Action<JsonData> action)
    {
        switch (type)
        {
            case GameEventType.spar:
                // Removing a handler that was never added leaves the event unchanged.
                SPAR_UPDATE -= action;
                break;
            case GameEventType.gold:
                GOLD_UPDATE -= action;
                break;
            case GameEventType.action:
                ACTION_UPDATE -= action;
                break;
            case GameEventType.fight:
                FIGHT_UPDATE -= action;
                break;
        }
    }

    /// <summary>
    /// Handlers run on the caller's thread in the order they were added. If one throws, the
    /// handlers after it do not run for that send.
    /// </summary>
    public void SendEvent(GameEventType type, JsonData data)
    {
        switch (type)
        {
            case GameEventType.spar:
                if (null != SPAR_UPDATE)
                {
                    SPAR_UPDATE(data);
                }
                break;
            case GameEventType.gold:
                if (null != GOLD_UPDATE)
                {
                    GOLD_UPDATE(data);
                }
                break;
            case GameEventType.action:
                if (null != ACTION_UPDATE)
                {
                    ACTION_UPDATE(data);
                }
                break;
            case GameEventType.fight:
                if (null != FIGHT_UPDATE)
                {
                    FIGHT_UPDATE(data);
                }
                break;
        }
    }
}
