// Part of the stand-in replacement of the add-in's remote collaboration service (not the real
// service): the signed-in sessions, kept in memory while the server runs. A session holds the token
// the user signed in with; the user's name and e-mail are derived from it.
using System;
using System.Collections.Generic;

namespace GarlatorServer
{
    public class SessionStore
    {
        private readonly Dictionary<string, string> _tokens = new Dictionary<string, string>();
        private readonly object _lock = new object();

        /// <summary>
        /// Opens a session for the token and returns its id (the session cookie's value).
        /// </summary>
        public string Create(string token)
        {
            string id = Guid.NewGuid().ToString("N");
            lock (_lock)
            {
                _tokens[id] = token;
            }
            return id;
        }

        /// <summary>
        /// The token of the session, or null when there is no such session.
        /// </summary>
        public string Find(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            lock (_lock)
            {
                string token;
                return _tokens.TryGetValue(id, out token) ? token : null;
            }
        }

        /// <summary>
        /// Ends the session; true when there was one.
        /// </summary>
        public bool End(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return false;
            }
            lock (_lock)
            {
                return _tokens.Remove(id);
            }
        }
    }
}
