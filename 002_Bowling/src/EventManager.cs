/*
 * Tracks server-pushed "pack" events and the client's answers to them. Recieve_Universal_Event
 * takes a parameter dictionary from the connection and notifies RecieveEvent listeners. For a
 * positive-status PACK event it files the event id into the login or post-game list, chosen by the
 * moment in key 3, and records the id's status in EventStack. Answer_Universal_Event sends the
 * reply and prunes EventStack. The two lists are shared static state, read through the Check and
 * Get methods and reset by the Clean methods.
 */
using System;
using System.Collections.Generic;
using FSerialize;
using Common;

public class EventManager {
    /// <summary>
    /// Ids of pack events for the login moment; AddLoginPackElement keeps it free of duplicates.
    /// </summary>
    private static List<int> LoginPackEvent= new List<int>();

    private static List<int> PostGamePackEvent = new List<int>();

    /// <summary>
    /// Maps a pack event id (key 4) to the status (key 1) last received with it; a repeat of the
    /// same id overwrites the stored status.
    /// </summary>
    public static Dictionary<int, int> EventStack = new Dictionary<int, int>();

    public static event Action RecieveEvent;

    public static void Init()
    {
    }

    /// <summary>
    /// Needs keys 1 (int status), 2 (event type) and 3 (moment); a dictionary lacking any of them
    /// is ignored entirely, and key 4 is read only for PACK events. Values are unboxed with direct
    /// casts, so each must hold exactly the cast type or an InvalidCastException is thrown.
    /// </summary>
    public static void Recieve_Universal_Event(Dictionary<byte,object> parameters)
    {
        if (
            parameters.ContainsKey((byte)1) &&
            parameters.ContainsKey((byte)2) &&
            parameters.ContainsKey((byte)3)
            )
        {
            // Listeners fire as soon as the three keys are present, before the status check, so
            // they also run for events with status 0 or below that are otherwise dropped.
            if (RecieveEvent != null)
            {
                RecieveEvent();
            }

            int status = (int) parameters[(byte)1];

            if (status > 0)
            {
                UniversalEventType type = (UniversalEventType)parameters[(byte)2];

                switch (type)
                {
                    case UniversalEventType.PACK:
                    {
                        // A missing key 4, or an id of 0 or below, skips both the list update and
                        // the stack update.
                        if (parameters.ContainsKey((byte)4) &&
                            (int) parameters[(byte)4] > 0)
                        {
                            int maim_id = (int) parameters[(byte)4];

                            // The list add is idempotent, so a repeated id stays once in its list
                            // while its stack status is still refreshed below.
                            AddPackEventToStack((UniversalEventMoment) parameters[(byte)3],
                                maim_id);

                            if (!EventStack.ContainsKey(maim_id))
                            {
                                EventStack.Add((int)parameters[(byte)4], status);
                            }
                            else
                            {
                                EventStack[maim_id] = status;
                            }
                        }

                        break;
                    }
                }
            }
        }
    }

    #region SEND EVENT ANSWER
    /// <summary>
    /// Sends operation 40 with the event id and answer. It then removes every EventStack entry
    /// whose stored value, the status, equals event_id, so entries are matched by value rather than
    /// by key.
    /// </summary>
    public static void Answer_Universal_Event(int event_id, EventUsage answer)
    {
        Dictionary<byte, object> sendParams = new Dictionary<byte, object>
        {
            {(byte)1, (int)event_id},
            {(byte)2, answer},
        };

        Connector.Sender(40, sendParams, true);
        // Keys are collected first because removing from a Dictionary while enumerating it throws
        // InvalidOperationException.
        List<int> garbageEvents = new List<int>();
        foreach (var element in EventStack)
        {
            if (element.Value == event_id)
            {
                garbageEvents.Add(element.Key);
            }
        }

        foreach (var indexEvent in garbageEvents)
        {
            if (EventStack.ContainsKey(indexEvent))
            {
                EventStack.Remove(indexEvent);
            }
        }
    }
    #endregion

    #region EVENT STACK DATA
    /// <summary>
    /// Упраление постоянным стеком эвентов
    /// </summary>
    /// <param name="moment">Момент отправки моментального эвента</param>
    /// <param name="item_id">Серверный id эвента</param>
    public static void AddPackEventToStack(UniversalEventMoment moment, int item_id)
    {
        // Moments other than LOGIN and POSTGAME fall through, so the id lands in neither list.
        switch (moment)
        {
            case UniversalEventMoment.LOGIN:
            {
                AddLoginPackElement(item_id);
                break;
            }
            case UniversalEventMoment.POSTGAME:
            {
                AddPostGamePackElement(item_id);
                break;
            }
        }
    }


    #region postGameEvents

    /// <summary>
    /// Добавление нового эвента в список постгеймовых
    /// </summary>
    /// <param name="pack_id"></param>
    public static void AddPostGamePackElement(int pack_id)
    {
        if (!PostGamePackEvent.Contains(pack_id))
        {
            PostGamePackEvent.Add(pack_id);
        }
    }

    /// <summary>
    /// Удаление  эвента  из списка постгеймовых
    /// </summary>
    /// <param name="pack_id"></param>
    public static void RemovePostGamePackElement(int pack_id)
    {
        if (PostGamePackEvent.Contains(pack_id))
        {
            PostGamePackEvent.Remove(pack_id);
        }
    }

    /// <summary>
    /// Очистка списка постгеймовых ивентов
    /// </summary>
    public static void CleanPostGamePackList()
    {
        if (PostGamePackEvent.Count > 0)
        {
            // Swaps in a new list rather than clearing, so a list obtained earlier from
            // GetPostGamePackList keeps its old ids.
            PostGamePackEvent = new List<int>();
        }
    }

    /// <summary>
    /// Проверка списка постгеймовых ивентов
    /// </summary>
    /// <returns></returns>
    public static bool CheckPostGamePackElement()
    {
        return PostGamePackEvent.Count > 0;
    }

    /// <summary>
    /// Получение списка постгеймовых ивентов
    /// </summary>
    /// <returns></returns>
    public static List<int> GetPostGamePackList()
    {
        // Returns the live list, so a caller's changes alter this manager's state until a Clean
        // call swaps in a new list.
        return PostGamePackEvent;
    }

    #endregion postGameEvents
    #region loginEvents

    /// <summary>
    /// Добавление нового эвента в список событий входа
    /// </summary>
    /// <param name="pack_id"></param>
    public static void AddLoginPackElement(int pack_id)
    {
        if (!LoginPackEvent.Contains(pack_id))
        {
            LoginPackEvent.Add(pack_id);
        }
    }

    /// <summary>
    /// Удаление нового эвента из списка событий входа
    /// </summary>
    /// <param name="pack_id"></param>
    public static void RemoveLoginPackElement(int pack_id)
    {
        if (LoginPackEvent.Contains(pack_id))
        {
            LoginPackEvent.Remove(pack_id);
        }
    }


    /// <summary>
    /// Очистка списка событий входа
    /// </summary>
    public static void CleanLoginPackList()
    {
        if (LoginPackEvent.Count > 0)
        {
            // Same swap as the post-game list: references returned earlier by GetLoginPackList
            // keep the old contents.
            LoginPackEvent = new List<int>();
        }
    }

    /// <summary>
    /// Проверка наличия элементов в списке событий входа
    /// </summary>
    /// <returns></returns>
    public static bool CheckLoginPackElement()
    {
        return LoginPackEvent.Count > 0;
    }

    /// <summary>
    /// Получение списка событий входа
    /// </summary>
    /// <returns></returns>
    public static List<int> GetLoginPackList()
    {
        return LoginPackEvent;
    }

    #endregion

    #endregion EVENT STACK DATA
}
