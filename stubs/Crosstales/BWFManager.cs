// Stand-in for Crosstales Bad Word Filter: checks text against a small built-in list of English swear words.
using System.Text.RegularExpressions;

namespace Crosstales.BWF.Model
{
	[System.Flags]
	public enum ManagerMask
	{
		None = 0,
		BadWord = 1,
		All = BadWord
	}
}

namespace Crosstales.BWF
{
	using Crosstales.BWF.Model;

	public static class BWFManager
	{
		// Whole words, any case.
		static readonly Regex badWords = new Regex(@"\b(fuck|fucking|fucker|shit|bitch|bastard|asshole|cunt|dick|piss|wanker)\b",
			RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

		public static bool Contains(string text, ManagerMask mask = ManagerMask.All)
		{
			return !string.IsNullOrEmpty(text) && (mask & ManagerMask.BadWord) != 0 && badWords.IsMatch(text);
		}
	}
}
