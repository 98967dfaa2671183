// Stand-in for the Ras library's RasEntry, which no package registry serves: the device of a dial-up entry,
// looked up in the DotRas stand-in's phone books (all users first, then the current user).
using System;
using System.Linq;
using DotRas;

namespace Ras
{
	public class RasEntry
	{
		public string DeviceName { get; private set; }

		public static RasEntry GetEntry(string entryName)
		{
			var entry = new[] { RasPhoneBookType.AllUsers, RasPhoneBookType.User }
				.SelectMany(type => RasPhoneBook.Book(RasPhoneBook.GetPhoneBookPath(type)))
				.FirstOrDefault(x => x.Name == entryName);
			if (entry == null)
				throw new ArgumentException("Нет подключения " + entryName);
			return new RasEntry { DeviceName = entry.DeviceName };
		}
	}
}
