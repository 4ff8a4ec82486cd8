/*
 * Keeps the state of one account on a remote backup service and talks to it through
 * OnlineConnection.HttpPost, sending form fields with a numeric action code plus the escaped
 * e-mail and password. A reply of "-1" means the request failed. Login fills the cached
 * credentials and file list, and GetBackup and UploadBackup reuse those cached credentials, so
 * they only reach the account after a successful Login or RegisterAccount.
 */
using System;
using System.Collections.Generic;

namespace SmsSyncLib
{
    public class OnlineStorageAccount
    {
        public bool IsLoggedIn
        {
            get
            {
                return _isLoggedIn;
            }
        }
        public string Username
        {
            get
            {
                return _username;
            }
        }
        public string Password
        {
            get
            {
                return _password;
            }
        }
        public List<string> FilesOnAccount
        {
            get
            {
                return _filesOnAccount;
            }
        }

        /// <summary>
        /// Until a Login succeeds these stay false and empty, so later requests carry empty
        /// credentials.
        /// </summary>
        private bool _isLoggedIn = false;
        private string _username = "";
        private string _password = "";
        private List<string> _filesOnAccount = new List<string>();

        public OnlineStorageAccount()
        {
            _isLoggedIn = false;
            _username = "";
            _password = "";
            _filesOnAccount = new List<string>();
        }

        /// <summary>
        /// Registers, then logs in with the same credentials so the cached state and file list get
        /// filled; false from either step gives false.
        /// </summary>
        public bool RegisterAccount(string username, string password)
        {
            string result = OnlineConnection.HttpPost("action=2&email=" + Uri.EscapeDataString(username) + "&pass=" + Uri.EscapeDataString(password));
            if (result == "-1")
            {
                return false;
            }
            else
            {
                if (Login(username, password))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool Login(string username, string password)
        {
            // A successful reply is a comma-separated list of escaped titles, e.g. "a%20b,c" gives
            // "a b" and "c".
            string result = OnlineConnection.HttpPost("action=1&email=" + Uri.EscapeDataString(username) + "&pass=" + Uri.EscapeDataString(password));
            if (result == "-1")
            {
                return false;
            }
            else
            {
                _isLoggedIn = true;
                _username = username;
                _password = password;
                // The list is rebuilt on every successful login; an empty reply still adds one
                // empty title, since splitting "" yields one element.
                _filesOnAccount.Clear();
                foreach (string title in result.Split(new char[] { ',' }))
                {
                    _filesOnAccount.Add(Uri.UnescapeDataString(title));
                }
                return true;
            }
        }

        public string GetBackup(string title)
        {
            return UriEncoder.UrlDecode(OnlineConnection.HttpPost("action=4&email=" + Uri.EscapeDataString(Username) + "&pass=" + Uri.EscapeDataString(Password) + "&title=" + Uri.EscapeDataString(title)));
        }

        public void UploadBackup(string title, string content)
        {
            // The content is escaped in chunks by UriEncoder.UrlEncode; a "-1" reply throws,
            // otherwise the title is added locally once, so the list matches without another
            // Login.
            if (OnlineConnection.HttpPost("action=3&email=" + Uri.EscapeDataString(Username) + "&pass=" + Uri.EscapeDataString(Password) + "&title=" + Uri.EscapeDataString(title) + "&content=" + UriEncoder.UrlEncode(content)) == "-1")
            {
                throw new System.Exception();
            }
            else if(!FilesOnAccount.Contains(title))
            {
                FilesOnAccount.Add(title);
            }
        }

        public void ForgotPassword(string email)
        {
            OnlineConnection.HttpPost("action=5&email=" + Uri.EscapeDataString(email));
        }
    }
}
