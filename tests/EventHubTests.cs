/*
 * Checks the event hub's fan-out: a posted event reaches each listener registered for its type, in
 * the order they were added, with type, sender and parameter intact, while listeners of other
 * types, and events nobody listens for, add nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZennoVia.EnumList;

// The scenes share the stand-in engine's one world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EventHubTests
{
    [Fact]
    public void EveryListenerOfATypeGetsItInOrderWithSenderAndParam_OthersNot()
    {
        // Resets the shared world so objects left by earlier tests are not present.
        Engine.Clear();
        var hub = new GameObject("M_EventManager").AddComponent<M_EventManager>();
        var got = new List<string>();
        hub.AddListener(EVENT_TYPE.GAME_OVER, (type, sender, param) => got.Add($"first {type} {sender == hub} {param}"));
        hub.AddListener(EVENT_TYPE.GAME_CLEAR, (type, sender, param) => got.Add("clear"));
        hub.AddListener(EVENT_TYPE.GAME_OVER, (type, sender, param) => got.Add($"second {param}"));

        M_EventManager.Instance.PostNotification(EVENT_TYPE.GAME_OVER, hub, EnemyType.COFFIN);
        M_EventManager.Instance.PostNotification(EVENT_TYPE.POINT_UP, hub, null);

        Assert.Equal(new[] { "first GAME_OVER True COFFIN", "second COFFIN" }, got);
    }
}
