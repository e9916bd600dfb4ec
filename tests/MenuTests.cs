/*
 * Drives the menu scene in a fresh Host process for each test, feeding typed commands and then
 * checking the printed output, the saved prefs and the log. Most tests split the output on "scene
 * ", so piece 1 is the first show printout, piece 2 the second, and so on. They then look in those
 * pieces for clip names with [frame/total] counts and for quoted texts. Runs on the same Host
 * share its prefs file, so a later run starts from what an earlier one saved. ToRace is also how
 * every race and world test begins.
 */
using Xunit;

// The menu scene: start, garage, unlocking, mission select, exit panel, ad banner, push.
public class MenuTests
{
	/// <summary>
	/// Play on the title, play in the garage with the first car, then mission m01. The six frames
	/// cover the loading clip: in the mission picker test it still shows three frames after the
	/// click and has given way to pista01 two frames later.
	/// </summary>
	public static readonly string[] ToRace = { "click mc_title/playb", "click botRight/playb", "click mc_selectA/m01/level/hit", "frames 6" };

	[Fact]
	public void FirstStartShowsTitleAndTheNextStartShowsSavedProgress()
	{
		Host host = new Host();
		// The second show comes after the options click, so its printout holds both the title clip
		// and the options panel, titulo.
		string first = host.Run("show", "click mc_title/optionsb", "show");
		// After picks the last "scene " printout, and the part before "titulo" is the title clip,
		// still on its only frame while the options panel is open.
		Assert.Contains("mc_title [1/1]", Host.After(first, "scene ").Split("titulo")[0]);
		string options = Host.After(first, "titulo");
		// In the menu the options panel opens on frame 1 of 2 with no back or restart button; the
		// race's pause panel in RaceTests opens on frame 2 with backb.
		Assert.StartsWith("titulo [1/2]", options);
		Assert.DoesNotContain("backb", options);
		Assert.DoesNotContain("restartb", options);

		// One run wins track 1 (5 stars, 5 coins), comes back to the garage and unlocks car 2.
		string[] win = { "click mc_tutorial/closeb", "seconds 4", "contact trigger enter AmbulanciaCars Puntos/punto1", "seconds 3.5",
			"contact trigger enter AmbulanciaCars Hospitales/hospital1", "seconds 3.5", "click goalMC/mc/continueMC", "frames 2", "show",
			"frames 30", "click botRight/rightb", "frames 30", "click botCenter/unlockb", "frames 12" };
		// This is the same host as the first run, so its prefs file already exists; the win list
		// follows ToRace and ends in the garage with the second car unlocked.
		string run = host.Run(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(ToRace, win)));
		// The only show in this run comes after continuing from the goal panel, and it is the
		// garage, not the title.
		Assert.DoesNotContain("mc_title", Host.After(run, "scene menu"));
		// auto1_creado belongs to the car one right step from the first, the one unlocked here.
		Assert.Equal("1", host.Pref("auto1_creado"));

		// A third process starts on the title again, and each 30-frame wait lets the garage's stat
		// bars finish before the next show or click.
		string next = host.Run("click mc_title/playb", "frames 30", "show", "click botRight/rightb", "frames 30", "show", "click botRight/playb", "show");
		// A new process has only the prefs file to go on, so this figure comes from what the
		// winning run saved.
		Assert.Contains("puntost \"005\"", next);
		// The last show, taken after play on the second car, is the mission picker.
		string car2 = Host.After(next, "scene ");
		Assert.Contains("namet \"MUTUALIZER\"", next);
		// Mission frames follow the stars: 5 stars on track 1 give m01 frame 7 of 7, and 2 stars
		// in the picker test give frame 4. An open track with no stars reads frame 2, and a closed
		// one reads frame 1.
		Assert.Contains("m01 [7/7]", car2);
		Assert.Contains("m02 [2/7]", car2);
		Assert.Contains("m03 [1/7]", car2);
	}

	[Fact]
	public void GarageCyclesCarsWithWrapAroundAndAnimatesTheirStats()
	{
		// Two back steps with no wait between them, then a wait and one step forward; the 30-frame
		// waits let the bars reach their values before each show.
		string o = new Host().Run("click mc_title/playb", "frames 30", "show", "click botLeft/leftb", "click botLeft/leftb", "frames 30", "show",
			"click botRight/rightb", "frames 30", "show");
		// shows[1] is the first car, shows[2] is the car after the back step, and shows[3] is the
		// car after the step forward.
		string[] shows = o.Split("scene ");
		Assert.Contains("namet \"HELPER\"", shows[1]);
		Assert.Contains("handling [5/10]", shows[1]);
		Assert.Contains("drifting [6/10]", shows[1]);
		Assert.Contains("playb", shows[1]);
		// The first car is open from the start: it has a play button and no lock clip.
		Assert.DoesNotContain("candado", shows[1]);
		// The second back is ignored while the bars still run: one step back wraps to the last car.
		Assert.Contains("namet \"SAFE TURBO MASTER +\"", shows[2]);
		Assert.Contains("acceleration [10/10]", shows[2]);
		Assert.Contains("topspeed [9/10]", shows[2]);
		Assert.Contains("costt \"120\"", shows[2]);
		// A closed car shows its lock on frame 1 under the label ini, with the unlock button in
		// place of play.
		Assert.Contains("candado [1/10 ini]", shows[2]);
		Assert.Contains("unlockb", shows[2]);
		Assert.DoesNotContain("playb", shows[2]);
		// One step forward from the last car wraps back to the first.
		Assert.Contains("namet \"HELPER\"", shows[3]);
	}

	[Fact]
	public void UnlockNeedsCoinsAtLeastTheCost()
	{
		// Five coins are saved before the run, the same amount the win in the first test brings.
		Host host = new Host().Saved("coins", 5);
		// The unlock is checked 5 and 15 frames after the click, to catch the lock clip
		// mid-animation and then gone; the third car is then tried with the same save.
		string o = host.Run("click mc_title/playb", "frames 30", "click botRight/rightb", "frames 30", "click botCenter/unlockb", "frames 5", "show", "frames 10", "show",
			"frames 30", "click botRight/rightb", "frames 30", "click botCenter/unlockb", "frames 15", "show");
		string[] shows = o.Split("scene ");
		// The open bracket leaves room for a frame label after the count, as in "candado [1/10
		// ini]".
		Assert.Contains("candado [6/10", shows[1]);
		Assert.DoesNotContain("candado", shows[2]);
		Assert.Contains("playb", shows[2]);
		Assert.Equal("1", host.Pref("auto1_creado"));
		// The third car, two right steps from the first, stays closed: its lock stays on frame 1
		// and no auto2_creado is written.
		Assert.Contains("namet \"SAFE MASTER\"", shows[3]);
		Assert.Contains("candado [1/10 ini]", shows[3]);
		Assert.Null(host.Pref("auto2_creado"));
	}

	[Fact]
	public void MissionPickerLoadsAnUnlockedTrackAfterTheLoadingClip()
	{
		// Each Saved call appends an "i", key, value line to the prefs file before the run starts;
		// stars_track0 holds the first track's stars.
		string o = new Host().Saved("coins", 3).Saved("stars_track0", 2).Run("click mc_title/playb", "click botRight/playb", "show",
			"click mc_selectA/m03/level/hit", "frames 5", "show", "click mc_selectA/m02/level/hit", "frames 3", "show", "frames 2", "show", "vars");
		string[] shows = o.Split("scene ");
		Assert.Contains("m01 [4/7]", shows[1]);
		Assert.Contains("m02 [2/7]", shows[1]);
		Assert.Contains("m03 [1/7]", shows[1]);
		Assert.Contains("starst \"003\"", shows[1]);
		// m03 reads frame 1, so clicking it loads nothing, and the next show has no loading clip.
		Assert.DoesNotContain("loading", shows[2]);
		// Clicking the open m02 shows the loading clip in the menu scene three frames later, and
		// the scene is pista01 two frames after that.
		Assert.StartsWith("menu", shows[3]);
		Assert.Contains("loading", shows[3]);
		Assert.StartsWith("pista01", shows[4]);
		// currentLevel counts from 1, so m02 gives 2, yet its scene is the same pista01 as track
		// 1.
		Assert.Equal("2", Host.Var(o, "currentLevel"));
		Assert.Equal("9", Host.Var(o, "totalAutos"));
		// numPlays is 1 after this first race; RaceTests saves numPlays 1 to get a race start
		// without the tutorial.
		Assert.Equal("1", Host.Var(o, "numPlays"));
	}

	[Fact]
	public void BackKeyOutsideARaceOpensTheExitPanel()
	{
		// Escape opens the exit panel and nob closes it; Escape twice opens and shuts it again; a
		// last Escape followed by yesb quits.
		string o = new Host().Run("key Escape", "frames 1", "show", "click mc_exit/nob", "frames 1", "show",
			"key Escape", "frames 1", "key Escape", "frames 1", "show", "key Escape", "frames 1", "click mc_exit/yesb");
		string[] shows = o.Split("scene ");
		// The exit panel stops time at timeScale 0, while the race pause in RaceTests slows it to
		// 0.25. Its printout includes the more-games link built from staticVars.gameNameLink.
		Assert.Contains("timeScale 0", shows[1]);
		Assert.Contains("mc_exit", shows[1]);
		Assert.Contains("android.php?utm_campaign=" + staticVars.gameNameLink + "&utm_source=MOBILE", shows[1]);
		Assert.Contains("timeScale 1", shows[2]);
		Assert.DoesNotContain("mc_exit", shows[2]);
		Assert.DoesNotContain("mc_exit", shows[3]);
		// yesb ends the run: Quit is the last line printed.
		Assert.EndsWith("Quit\n", o);
	}

	[Fact]
	public void BannerShowsTopRightInTheMenuAndOpensItsStoreLink()
	{
		// Two taps land at 1000 600 and one at 100 600; the last tap comes in the race, after the
		// menu's banner is gone.
		string o = new Host().Run("frames 2", "show", "tap 1000 600", "frames 2", "tap 100 600", "frames 2", "click mc_title/playb", "click botRight/playb",
			"click mc_selectA/m01/level/hit", "frames 6", "show", "tap 1000 600", "frames 2");
		string[] shows = o.Split("scene ");
		// The banner's printout puts it at the top right: position (880, 0, 0) and width 256.
		Assert.Contains("banner (880, 0, 0) width 256", shows[1]);
		// Only one of the three taps opens the store link, whose id is the third field of
		// ads.html.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(o, "OpenURL http://play.google.com/store/apps/details\\?id=com.example.rescue\n"));
		// shows[2] is the race's show, and the banner is not in that scene.
		Assert.DoesNotContain("banner", shows[2]);
	}

	[Fact]
	public void BadBannerConfigIsRetriedEveryFiveThenThirtySeconds()
	{
		// The first field of the ads config, x, is not a number, so the banner never loads.
		Host host = new Host("x,http://ads.example/banner.png,com.example.rescue");
		// The counter is read at 12, 26, 48 and 52 seconds. Each get prints its path, so splitting
		// on loadAd gives one piece per reading.
		string o = host.Run("seconds 12", "get AdObsadex loadAd numeroTimesOut", "seconds 14", "get AdObsadex loadAd numeroTimesOut",
			"seconds 22", "get AdObsadex loadAd numeroTimesOut", "seconds 4", "get AdObsadex loadAd numeroTimesOut", "show");
		// Three tries by 12 s fits a try every five seconds. The counter is back to 0 at 26 s,
		// still 0 at 48 s and 1 at 52 s, which fits a thirty-second wait.
		Assert.Contains("numeroTimesOut = 3\n", o.Split("loadAd")[1]);
		Assert.Contains("numeroTimesOut = 0\n", o.Split("loadAd")[2]);
		Assert.Contains("numeroTimesOut = 0\n", o.Split("loadAd")[3]);
		Assert.Contains("numeroTimesOut = 1\n", o.Split("loadAd")[4]);
		Assert.DoesNotContain("banner", o);
	}

	[Fact]
	public void PushNotificationsAreSetUpOnceAndLoggedInEveryScene()
	{
		Host host = new Host();
		// ToRace moves from the menu to the race, so the push arrives in the second scene, and obj
		// prints the PushNotifications object there.
		string o = host.Run(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(ToRace, new[] { "push hello level=3", "obj PushNotifications" })));
		// There is exactly one init line in a run that loads two scenes.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(o, "GameThrive Init"));
		Assert.Contains("PushNotifications pos", o);
		// The handler's lines go to standard error, which Host keeps in Log.
		Assert.Contains("GameControllerExample:HandleNotification\nhello\nADITIONAL DATA", host.Log);
	}
}
