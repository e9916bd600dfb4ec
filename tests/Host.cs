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
			p.ErrorDataReceived += (s, e) => { };
			p.BeginErrorReadLine();
			var output = p.StandardOutput.ReadToEndAsync();
			foreach (string c in commands) p.StandardInput.WriteLine(c);
			p.StandardInput.Close();
			p.WaitForExit();
			string text = output.Result;
			Assert.DoesNotContain("error ", text);
			return text;
		}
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
