/*
 * Keeps a list of handlers for each event type and calls them in the order they were added when
 * that type is posted. Posting a type that has no handlers does nothing, and a handler added twice
 * runs twice on each post.
 */
using System;
using System.Collections.Generic;

namespace ZendaRa
{
    /// <summary>
    /// Game-wide events: handlers registered for a type are called when that type is posted.
    /// </summary>
    public class XJEventManager
    {
        private readonly Dictionary<XJEventType, List<EventHandler>> handlerDictionary = new Dictionary<XJEventType, List<EventHandler>>();

        public void AddListener(XJEventType type, EventHandler handler)
        {
            if (!handlerDictionary.ContainsKey(type))
            {
                handlerDictionary.Add(type, new List<EventHandler>());
            }
            handlerDictionary[type].Add(handler);
        }

        public void PostNotification(XJEventType type, object sender, EventArgs args)
        {
            List<EventHandler> handlers;
            if (handlerDictionary.TryGetValue(type, out handlers))
            {
                // The loop runs over a copy, so a handler that adds listeners while a post is
                // running does not break it; handlers added that way first run on the next post.
                foreach (EventHandler handler in handlers.ToArray())
                {
                    handler(sender, args);
                }
            }
        }
    }
}
