// Stand-in for the DotRas library (Windows Remote Access Service), which no package registry serves:
// only the members that the project calls. Phone books live in memory, keyed by their path, and start empty;
// "dialing" an entry of the phone book makes an active connection without any real dialing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;

namespace DotRas
{
	public enum RasPhoneBookType
	{
		AllUsers,
		User
	}

	public class RasEntry
	{
		public string Name { get; set; }

		public string PhoneNumber { get; set; }

		public string DeviceName { get; set; }

		public NetworkCredential Credentials { get; set; }

		public NetworkCredential GetCredentials()
		{
			return Credentials;
		}
	}

	public class RasPhoneBook : IDisposable
	{
		private static readonly Dictionary<string, List<RasEntry>> Books = new Dictionary<string, List<RasEntry>>();

		public List<RasEntry> Entries { get; private set; } = new List<RasEntry>();

		public static string GetPhoneBookPath(RasPhoneBookType type)
		{
			var folder = type == RasPhoneBookType.AllUsers ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.ApplicationData;
			return Path.Combine(Environment.GetFolderPath(folder), "Microsoft", "Network", "Connections", "Pbk", "rasphone.pbk");
		}

		public void Open(string path)
		{
			Entries = Book(path);
		}

		internal static List<RasEntry> Book(string path)
		{
			lock (Books)
			{
				List<RasEntry> book;
				if (!Books.TryGetValue(path, out book))
					Books[path] = book = new List<RasEntry>();
				return book;
			}
		}

		public void Dispose()
		{
		}
	}

	public class RasException : Exception
	{
		public RasException(int errorCode) : base("RAS error " + errorCode)
		{
			ErrorCode = errorCode;
		}

		public int ErrorCode { get; private set; }
	}

	public class RasHandle
	{
		public bool IsInvalid { get; internal set; }

		public bool IsClosed { get; internal set; }
	}

	public class RasConnectionEventArgs : EventArgs
	{
		public RasConnectionEventArgs(RasConnection connection)
		{
			Connection = connection;
		}

		public RasConnection Connection { get; private set; }
	}

	public class RasConnection
	{
		internal static readonly List<RasConnection> Active = new List<RasConnection>();

		internal RasConnection(string entryName)
		{
			EntryName = entryName;
			Handle = new RasHandle();
		}

		public string EntryName { get; private set; }

		internal RasHandle Handle { get; private set; }

		public bool HangUp()
		{
			lock (Active)
				Active.Remove(this);
			Handle.IsClosed = true;
			RasConnectionWatcher.Raise(false, this);
			return true;
		}
	}

	public class RasDialer
	{
		public string PhoneBookPath { get; set; }

		public string EntryName { get; set; }

		public ReadOnlyCollection<RasConnection> GetActiveConnections()
		{
			lock (RasConnection.Active)
				return RasConnection.Active.ToList().AsReadOnly();
		}

		public RasHandle Dial()
		{
			return Dial(null);
		}

		/// <summary>
		/// 623: в телефонной книге нет такого подключения
		/// </summary>
		public RasHandle Dial(NetworkCredential credential)
		{
			if (!RasPhoneBook.Book(PhoneBookPath).Any(x => x.Name == EntryName))
				throw new RasException(623);
			var connection = new RasConnection(EntryName);
			lock (RasConnection.Active)
				RasConnection.Active.Add(connection);
			RasConnectionWatcher.Raise(true, connection);
			return connection.Handle;
		}
	}

	public class RasConnectionWatcher
	{
		private static readonly List<RasConnectionWatcher> Watchers = new List<RasConnectionWatcher>();

		public RasConnectionWatcher()
		{
			lock (Watchers)
				Watchers.Add(this);
		}

		public bool EnableRaisingEvents { get; set; }

		public event EventHandler<RasConnectionEventArgs> Connected;

		public event EventHandler<RasConnectionEventArgs> Disconnected;

		internal static void Raise(bool connected, RasConnection connection)
		{
			RasConnectionWatcher[] watchers;
			lock (Watchers)
				watchers = Watchers.Where(x => x.EnableRaisingEvents).ToArray();
			foreach (var watcher in watchers)
				(connected ? watcher.Connected : watcher.Disconnected)?.Invoke(watcher, new RasConnectionEventArgs(connection));
		}
	}
}
