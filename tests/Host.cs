using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the host (example/) as a person would: typed commands in, printed lines out. Each host has
// its own PlayerPrefs file and web folder, kept across its runs.
public class Host
{
	public readonly string Prefs, Web;
	public string Log;   // standard error of the last run: the game's Debug.Log lines

	public Host(string adsConfig = "1,http://ads.example/banner.png,com.example.rescue")
	{
		string dir = Path.Combine(Path.GetTempPath(), "host-" + Guid.NewGuid().ToString("N"));
		Web = Path.Combine(dir, "web");
		Directory.CreateDirectory(Web);
		Prefs = Path.Combine(dir, "prefs.txt");
		if (adsConfig != null) File.WriteAllText(Path.Combine(Web, "ads.html"), adsConfig);
	}

	public string Run(params string[] commands)
	{
		ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\"")
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
		};
		psi.Environment["GAME_PREFS"] = Prefs;
		psi.Environment["GAME_WEB"] = Web;
		using (Process p = Process.Start(psi))
		{
			var log = p.StandardError.ReadToEndAsync();
			var output = p.StandardOutput.ReadToEndAsync();
			foreach (string c in commands) p.StandardInput.WriteLine(c);
			p.StandardInput.Close();
			p.WaitForExit();
			string text = output.Result;
			Log = log.Result;
			Assert.DoesNotContain("error ", text);
			Assert.DoesNotContain("Exception", Log);
			return text;
		}
	}

	// Saved progress, as an earlier run of the game would have left it.
	public Host Saved(string key, int value)
	{
		File.AppendAllText(Prefs, "i\t" + key + "\t" + value + "\n");
		return this;
	}

	public string Pref(string key)
	{
		string line = File.ReadAllLines(Prefs).LastOrDefault(l => l.Split('\t')[1] == key);
		return line == null ? null : line.Split('\t')[2];
	}

	// The lines after the last line that starts with marker (a command's printout).
	public static string After(string output, string marker)
	{
		int i = output.LastIndexOf(marker, StringComparison.Ordinal);
		Assert.True(i >= 0, "no " + marker + " in:\n" + output);
		return output.Substring(i);
	}

	public static string Var(string output, string name)
	{
		string line = output.Split('\n').Last(l => l.StartsWith(name + " = "));
		return line.Substring(name.Length + 3).Trim();
	}
}
