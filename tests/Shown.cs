using System.Linq;

/// <summary>What the host's `show` prints.</summary>
static class Shown
{
	/// <summary>The text of the shown Text of that name, or null.</summary>
	public static string Text (string name)
	{
		string line = Host.Show().Split('\n').FirstOrDefault(l => l.StartsWith(name + ": "));
		return line == null ? null : line.Substring(name.Length + 2);
	}
}
