using UnityEngine;
using ZennoVia.EnumList;

namespace ZennoVia.EventManager
{
  /// <summary>
  /// Listener kept by M_EventManager for one event type.
  /// </summary>
  public delegate void OnEvent(EVENT_TYPE eventType, Component sender, object param = null);
}
