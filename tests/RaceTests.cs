/*
 * Drives a race on track 1 through Host and checks speeds, steering, cameras, panels, saved stars
 * and coins, shares and ads. Started is ToRace plus closing the tutorial and waiting eight
 * seconds, past the four-second intro after which flagIngameProgress reads 0. Besides splitting on
 * "scene " for show printouts, the tests split on "deltaTime" to get one piece per vars printout.
 * Piece k holds the k-th vars and whatever later commands print up to the next one. Host.Var reads
 * the last line for a name in a piece, and Num parses its number.
 */
using System;
using System.Linq;
using Xunit;

// The race scene: start, driving, rescue, losing, goal panel, pause and options, interstitials.
public class RaceTests
{
	/// <summary>
	/// Eight seconds is past the four after which the first test sees flagIngameProgress at 0.
	/// </summary>
	static readonly string[] Started = MenuTests.ToRace.Concat(new[] { "click mc_tutorial/closeb", "seconds 8" }).ToArray();
	/// <summary>
	/// Pickup at punto1 and delivery at hospital1, each followed by 3.5 s for its cut scene; after
	/// that the goal panel is up with five stars, as the rescue test shows.
	/// </summary>
	static readonly string[] Rescue = { "contact trigger enter AmbulanciaCars Puntos/punto1", "seconds 3.5",
		"contact trigger enter AmbulanciaCars Hospitales/hospital1", "seconds 3.5" };

	/// <summary>
	/// The commands in before run first, so Started or ToRace can serve as the opening of any test.
	/// </summary>
	static string Run(Host host, string[] before, params string[] commands) { return host.Run(before.Concat(commands).ToArray()); }

	/// <summary>
	/// Invariant culture makes a printed "0.25" parse the same under any system locale.
	/// </summary>
	static float Num(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

	[Fact]
	public void RaceStartsWithTutorialThenIntroThenCountdown()
	{
		// After the first show, the four page clicks end on the last page and moreb opens the
		// more-games link. The intro and main cameras are read before the tutorial is closed and
		// again four seconds after.
		string o = Run(new Host(), MenuTests.ToRace, "show", "click mc_tutorial/izqb", "click mc_tutorial/derb", "click mc_tutorial/derb", "click mc_tutorial/derb",
			"click mc_tutorial/moreb", "show", "obj AmbulanciaCars/MedicoAnim/cameraAnimP", "obj MainCamera", "click mc_tutorial/closeb", "frames 1", "show", "vars",
			"seconds 4", "show", "vars", "obj AmbulanciaCars/MedicoAnim/cameraAnimP", "obj MainCamera");
		string[] shows = o.Split("scene ");
		// The tutorial opens over a race with 150 on the clock, zero speed and a full turbo clip
		// at 3 of 3.
		Assert.Contains("mc_tutorial [1/3]", shows[1]);
		Assert.Contains("timet \"150\"", shows[1]);
		Assert.Contains("speed \"0 kmh\"", shows[1]);
		Assert.Contains("turbo [3/3]", shows[1]);
		Assert.Contains("mc_tutorial [3/3]", shows[2]);
		// The URL is printed by the moreb click, which comes after the first show, so it falls in
		// shows[1].
		Assert.Contains("&utm_source=moreGames_Button&utm_content=ingame", shows[1]);
		// While the tutorial is open the intro camera cameraAnimP is on; the next printed line,
		// MainCamera's, shows the main camera off.
		Assert.Contains("cameraAnimP pos (100, 0, 0) euler (0, 0, 0) camera on", shows[2]);
		Assert.Contains("MainCamera pos", shows[2].Split("cameraAnimP")[1].Split('\n')[1]);
		Assert.Contains("camera off", shows[2].Split("MainCamera")[1].Split('\n')[0]);
		Assert.DoesNotContain("mc_tutorial", shows[3]);
		// One frame after closing, the countdown clip is on frame 2 of 14 and flagIngameProgress
		// is -1.
		Assert.Contains("center [2/14]", shows[3]);
		Assert.Equal("-1", Host.Var(shows[3], "flagIngameProgress"));
		// Four seconds later the race is running with flag 0, and the main camera is back on.
		Assert.Equal("0", Host.Var(shows[4], "flagIngameProgress"));
		Assert.Contains("camera off", shows[4].Split("cameraAnimP")[1].Split('\n')[0]);
		Assert.Contains("camera on", shows[4].Split("MainCamera")[1].Split('\n')[0]);
	}

	[Fact]
	public void TutorialNextClosesItAndASecondPlaySkipsIt()
	{
		// A saved numPlays of 1 makes the race start with no tutorial, going straight into the
		// countdown.
		Host host = new Host().Saved("numPlays", 1);
		string o = Run(host, MenuTests.ToRace, "show", "frames 1");
		Assert.DoesNotContain("mc_tutorial", o);
		Assert.Contains("center [2/14]", o);
		// With a fresh host, nextb on the tutorial's first page also closes it.
		o = Run(new Host(), MenuTests.ToRace, "click mc_tutorial/nextb", "frames 1", "show");
		Assert.DoesNotContain("mc_tutorial", Host.After(o, "scene "));
		Assert.Contains("center [2/14]", Host.After(o, "scene "));
	}

	[Fact]
	public void AmbulanceAcceleratesBoostsBrakesAndReverses()
	{
		// Three seconds of driving, two turbo clicks nine frames apart, then the brake held for 1
		// s, 3 s more and 1 s more before release. v[1] is driving, v[2] comes after the first
		// click, v[3] after the second, and v[4] one second into braking.
		string o = Run(new Host(), Started, "seconds 3", "vars", "show", "get AmbulanciaCars/WheelRL CarWheel motorInput", "click botRight/turbo", "frames 9", "vars", "show", "click botRight/turbo", "frames 9", "vars",
			"press botRight/freno", "seconds 1", "vars", "get AmbulanciaCars/WheelRR CarWheel brakeInput", "seconds 3", "get AmbulanciaCars CarControl gearInput", "seconds 1", "obj AmbulanciaCars", "release botRight/freno", "frames 3",
			"get AmbulanciaCars CarControl gearInput");
		string[] v = o.Split("deltaTime");
		float driving = Num(Host.Var(v[1], "velocidadAuto"));
		Assert.True(driving > 20, "speed " + driving);
		// The display is velocidadAuto times 2.67, rounded half away from zero: 30 gives 80.1,
		// shown as "80 kmh".
		Assert.Contains("speed \"" + System.Math.Round(driving * 2.67f, System.MidpointRounding.AwayFromZero) + " kmh\"", v[1]);
		// Eleven seconds into the race, before any click, the turbo clip reads frame 1 of 3.
		Assert.Contains("turbo [1/3]", v[1]);
		// The rear wheels drive and brake too.
		Assert.True(Num(Host.Var(v[1], "AmbulanciaCars/WheelRL CarWheel motorInput")) > 0);
		Assert.True(Num(Host.Var(v[4], "AmbulanciaCars/WheelRR CarWheel brakeInput")) > 0);
		// The first click sets palanca to 2 and adds about 25 to the speed.
		Assert.Equal("2", Host.Var(v[2], "palanca"));
		float boost = Num(Host.Var(v[2], "velocidadAuto"));
		Assert.InRange(boost, driving + 25 - 3, driving + 25 + 3);
		Assert.Contains("turbo [2/3]", v[2]);
		Assert.Equal("3", Host.Var(v[3], "palanca"));
		// For example, a boost of 55 must drop to between 33 and 35.5 (55 minus 20), while a boost
		// of 70 must drop to between 38 and 40.5 (the cap of 40).
		float dropped = Num(Host.Var(v[3], "velocidadAuto"));
		// Boost end drops 20 below the boost, and the lever's rest state caps the speed at 40.
		Assert.InRange(dropped, Math.Min(boost - 20, 40) - 2, Math.Min(boost - 20, 40) + 0.5f);
		// One second of braking takes more than 8 off the speed.
		Assert.True(Num(Host.Var(v[4], "velocidadAuto")) < dropped - 8);
		// Four seconds into holding the brake, gearInput is -1, the first of the two gearInput
		// readings.
		Assert.StartsWith("-1\n", o.Split("gearInput = ")[1]);
		// Held on, reverse passes 40 and is capped backward, heading 0: the car keeps going back.
		Assert.True(Num(o.Split("euler (0, 0, 0) velocity (")[1].Split(", ")[2].Split(')')[0]) < -30, o.Split("AmbulanciaCars pos")[1]);
		// Three frames after release, the second gearInput reading is 1.
		Assert.StartsWith("1\n", o.Split("gearInput = ")[2]);
	}

	[Fact]
	public void SteeringWheelAndTiltTurnTheAmbulance()
	{
		// A 100-unit drag on the wheel is held for one second, then both front steer values and
		// the car's pose are read before release.
		string o = Run(new Host(), Started, "seconds 1", "drag botLeft/volante 100 0", "seconds 1", "vars", "get AmbulanciaCars CarControl m_steerL",
			"get AmbulanciaCars CarControl m_steerR", "obj AmbulanciaCars", "release botLeft/volante", "vars");
		// A drag of 100 gives volanteGiro 0.25.
		Assert.InRange(Num(Host.Var(o.Split("deltaTime")[1], "volanteGiro")), 0.249f, 0.251f);
		float l = Num(Host.Var(o, "AmbulanciaCars CarControl m_steerL")), r = Num(Host.Var(o, "AmbulanciaCars CarControl m_steerR"));
		// Both values are positive, and the right one is larger than the left.
		Assert.True(r > l && l > 0, l + " " + r);
		float yaw = Num(o.Split(" euler (")[1].Split(", ")[1]);
		// After a second of right steering, the heading is between 5 and 90.
		Assert.InRange(yaw, 5, 90);
		// After release, the last vars reads 0.
		Assert.Equal("0", Host.Var(Host.After(o, "deltaTime"), "volanteGiro"));

		// A saved tipoControl of 1 switches to tilt steering, and the wheel clip is not drawn.
		o = Run(new Host().Saved("tipoControl", 1), Started, "show", "tilt -0.7 0 0", "seconds 3", "obj AmbulanciaCars");
		Assert.DoesNotContain("volante [", o);
		yaw = Num(o.Split(" euler (")[1].Split(", ")[1]);
		// Euler y runs from 0 to 360, so a turn to the left after 3 s of tilt at -0.7 reads
		// between 180 and 355.
		Assert.InRange(yaw, 180, 355);
	}

	[Fact]
	public void ACarLeftOnItsSideIsPutBackUprightAfterThreeSeconds()
	{
		// The car is placed at (10, 0, 20) rolled 90 degrees, then read just before three seconds,
		// just after, and two seconds later.
		string o = Run(new Host(), Started, "obj AmbulanciaCars", "place AmbulanciaCars 10 0 20 0 45 90", "seconds 2.9", "obj AmbulanciaCars",
			"seconds 0.2", "obj AmbulanciaCars", "seconds 2", "obj AmbulanciaCars");
		string[] p = o.Split("AmbulanciaCars pos (");
		// This is the car's z before it was placed.
		float z = Num(p[1].Split(", ")[2].Split(')')[0]);
		// At 2.9 s the car is still on its side where it was placed.
		Assert.Contains(" euler (0, 45, 90)", p[2]);
		// At 3.1 s it is back at x 100, raised above 5, no more than 2.5 behind its starting z,
		// and upright.
		Assert.StartsWith("100, ", p[3]);
		Assert.True(Num(p[3].Split(", ")[1]) > 5, p[3]);
		Assert.InRange(Num(p[3].Split(", ")[2].Split(')')[0]), z - 2.5f, z);
		Assert.Contains(" euler (0, 0, 0)", p[3]);
		// Two seconds later it is on the ground at x 100, moving along z faster than 5.
		Assert.StartsWith("100, 0, ", p[4]);
		Assert.True(Num(p[4].Split("velocity (0, 0, ")[1].Split(')')[0]) > 5, p[4]);
	}

	[Fact]
	public void RescueRunsBothCutScenesThenTheGoalPanelSavesTheStars()
	{
		// With 997 coins, the win's 5 coins would pass 999.
		Host host = new Host().Saved("coins", 997);
		// Three stages: the pickup and its cut scene, 10.5 s of driving, then the delivery and its
		// cut scene. The mark, the cameras and vars are read between them.
		string o = Run(host, Started, "obj Hospitales/hospital1/C_markHospital", "contact trigger enter AmbulanciaCars Puntos/punto1", "frames 2",
			"obj AmbulanciaCars/MedicoAnim/cameraAnim", "vars", "seconds 3.5", "vars", "show", "obj Hospitales/hospital1/C_markHospital",
			"obj MainCamera", "seconds 10.5", "show", "contact trigger enter AmbulanciaCars Hospitales/hospital1", "frames 2",
			"obj AmbulanciaCars/MedicoAnim/cameraAnimF", "seconds 3.5", "show", "vars");
		// Before the pickup, the hospital mark is hidden.
		Assert.Contains("C_markHospital pos (100, 0, 0) euler (0, 0, 0) renderer off", o);
		string[] v = o.Split("deltaTime");
		// v[0] ends at the first vars: two frames after the pickup, the cut-scene camera
		// cameraAnim is on and the flag is 1.
		Assert.Contains("camera on", v[0].Split("cameraAnim pos")[1].Split('\n')[0]);
		Assert.Equal("1", Host.Var(v[1], "flagIngameProgress"));
		// After the 3.5 s cut scene the flag is 3, health reads 200, the clock reads 200 (above
		// the 150 a race starts with), the mark is shown and the main camera is on.
		Assert.Equal("3", Host.Var(v[2], "flagIngameProgress"));
		Assert.Contains("vida \"200\"", v[2]);
		Assert.Contains("timet \"200\"", v[2]);
		Assert.Contains("C_markHospital pos (100, 0, 0) euler (0, 0, 0) renderer on", v[2]);
		Assert.Contains("camera on", v[2].Split("MainCamera")[1].Split('\n')[0]);
		// The second show in v[2], 10.5 s later, reads 195 health.
		Assert.Contains("vida \"195\"", v[2].Split("scene ")[2]);
		Assert.Contains("cameraAnimF pos", v[2]);
		Assert.Contains("camera on", v[2].Split("cameraAnimF")[1].Split('\n')[0]);
		// 3.5 s after delivery, the countdown clip is on its last frame and the stars clip is on
		// 16 of 16 under the label finStars5.
		Assert.Contains("center [14/14]", v[2]);
		Assert.Contains("stars [16/16 finStars5]", v[2]);
		Assert.Equal("6", Host.Var(v[3], "flagIngameProgress"));
		// 997 plus the win's 5 is 1002, but both the var and the saved pref stop at 999.
		Assert.Equal("999", Host.Var(v[3], "coins"));
		Assert.Equal("999", host.Pref("coins"));
		Assert.Equal("5", host.Pref("stars_track0"));
	}

	[Fact]
	public void CountdownAtZeroLosesAndTheShareButtonPostsTheLostText()
	{
		Host host = new Host();
		// 152 s runs past the 150 on the clock. facebook cancel comes before three share clicks,
		// and retry follows them.
		string o = Run(host, Started, "seconds 152", "show", "vars", "facebook cancel", "click goalMC/mc/msg", "frames 2", "click goalMC/mc/msg", "frames 2",
			"click goalMC/mc/msg", "frames 2",
			"click goalMC/mc/retryMC", "frames 3", "show", "vars");
		string[] v = o.Split("deltaTime");
		// The race is lost: the countdown clip is on 13 of 14, the stars clip on 1 of 16 under
		// finStars0, and the top-left HUD is gone.
		Assert.Contains("center [13/14]", v[0]);
		Assert.Contains("stars [1/16 finStars0]", v[0]);
		Assert.DoesNotContain("topLeft", Host.After(v[0], "scene "));
		// After losing, the flag is -1 and tipoShare is GAME OVER.
		Assert.Equal("-1", Host.Var(v[1], "flagIngameProgress"));
		Assert.Equal("GAME OVER", Host.Var(v[1], "tipoShare"));
		// The interstitial is shown within the 152 seconds before the first vars.
		Assert.Contains("AdMob displayInterstital", v[0]);
		// A cancelled login and each dialog outcome re-arm the button: the next share logs in again.
		Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(v[1], "Facebook login").Count);
		// Three clicks give two logins and two shares, each with the lost text.
		Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(v[1], "Facebook share caption=Playing this track; description=I'm trying to save a kid").Count);
		// Retry restarts the race with the tutorial on page 1, and faseMenu then reads 4.
		Assert.Contains("mc_tutorial [1/3]", v[1]);
		Assert.Equal("4", Host.Var(v[2], "faseMenu"));
		// No stars are saved for a lost race.
		Assert.Null(host.Pref("stars_track0"));
	}

	[Fact]
	public void LostAtZeroHealthTheNextRaceStartsWithFullHealth()
	{
		// The pickup sets health and the clock to 200 (see the rescue test); 401 s with no
		// delivery ends the race, then retry starts a new one.
		string o = Run(new Host(), Started, "contact trigger enter AmbulanciaCars Puntos/punto1", "seconds 3.5", "seconds 401", "show", "vars",
			"click goalMC/mc/retryMC", "frames 3", "click mc_tutorial/closeb", "seconds 5", "show", "vars");
		string[] v = o.Split("deltaTime");
		// This loss shows stars at 1 of 16 under finStars0 and the countdown clip on frame 3.
		Assert.Contains("stars [1/16 finStars0]", v[0]);
		Assert.Contains("center [3/14]", v[0]);
		// v[1] starts at the vars taken on the loss, where health is 0.
		Assert.Equal("0", Host.Var(v[1], "vida"));
		// v[1] also holds the show after retry, closing the tutorial and five seconds, and it has
		// no goal panel.
		Assert.DoesNotContain("goalMC", v[1]);
		Assert.Equal("0", Host.Var(v[2], "flagIngameProgress"));
		// The new race runs with flag 0 and health back at 200.
		Assert.Equal("200", Host.Var(v[2], "vida"));
	}

	[Fact]
	public void GoalPanelButtonsOpenPagesShareTheWinAndContinueToTheGarage()
	{
		// Started plus Rescue leaves the goal panel up; its buttons open two links, share the win,
		// then continue to the garage.
		string o = Run(new Host(), Started.Concat(Rescue).ToArray(), "click goalMC/mc/moreGamesMC", "click goalMC/mc/lantavikMC", "click goalMC/mc/msg",
			"frames 2", "click goalMC/mc/continueMC", "frames 2", "show", "vars");
		Assert.Contains("utm_campaign=" + staticVars.gameNameLink + "&utm_source=moreGames_Button&utm_content=ingame", o);
		// tipoBoton[1] is the utm_source of the lantavikMC link.
		Assert.Contains("utm_source=" + staticVars.tipoBoton[1] + "&utm_content=ingame", o);
		Assert.Contains("caption=Just completed this track!; description= I just saved a kid on ", o);
		// The win caption names the stars won, 5 here.
		Assert.Contains(" with 5 stars", o);
		string garage = Host.After(o, "scene ");
		Assert.StartsWith("scene menu", garage);
		Assert.Contains("puntost \"005\"", garage);
		// Continue lands in the garage: menu scene, no title, faseMenu 2. By contrast, backb from
		// the options in the next test but one gives faseMenu 1 and the title.
		Assert.DoesNotContain("mc_title", garage);
		Assert.Equal("2", Host.Var(garage, "faseMenu"));
	}

	[Fact]
	public void PauseOpensOptionsThatChangeUnitControlSoundAndTime()
	{
		// P pauses and opens the options; then speedb twice, controlb and muteb, closeb, Escape,
		// and finally closeb followed by a press on the pause button.
		string o = Run(new Host(), Started, "key P", "frames 1", "show", "click botLeft/speedb", "frames 1", "show", "click botLeft/speedb", "frames 1", "show",
			"click botLeft/controlb", "click botLeft/muteb", "show", "vars", "click topRight/closeb", "frames 1", "show",
			"key Escape", "frames 1", "show", "click topRight/closeb", "press topLeft/pause", "frames 1", "show");
		string[] shows = o.Split("scene ");
		// Pausing slows time to 0.25 rather than stopping it, and the options panel opens on frame
		// 2 with a back button.
		Assert.StartsWith("pista01 timeScale 0.25", shows[1]);
		Assert.Contains("titulo [2/2]", shows[1]);
		Assert.Contains("backb", shows[1]);
		// The first speedb switches to mph on frame 1, and the second switches back to kmh on
		// frame 2.
		Assert.Contains(" mph\"", shows[2]);
		Assert.Contains("speedb [1/2]", shows[2]);
		Assert.Contains(" kmh\"", shows[3]);
		Assert.Contains("speedb [2/2]", shows[3]);
		Assert.DoesNotContain("volante [", shows[4]);
		Assert.Contains("muteb [2/2]", shows[4]);
		// controlb switches to tilt steering (tipoControl 1, wheel gone), and muteb sets
		// sinSonido.
		Assert.Equal("1", Host.Var(shows[4], "tipoControl"));
		Assert.Equal("True", Host.Var(shows[4], "sinSonido"));
		// closeb resumes at timeScale 1 and removes the panel.
		Assert.StartsWith("pista01 timeScale 1", shows[5]);
		Assert.DoesNotContain("titulo", shows[5]);
		// Escape in the race pauses just as P does.
		Assert.StartsWith("pista01 timeScale 0.25", shows[6]);
		Assert.StartsWith("pista01 timeScale 0.25", shows[7]);
		// Pressing the pause button opens the options too.
		Assert.Contains("titulo", shows[7]);
	}

	[Fact]
	public void OptionsRestartTheSameTrackOrGoBackToTheTitle()
	{
		Host host = new Host().Saved("coins", 3);
		// With 3 coins saved, mission m02 starts; four seconds into the race the game is paused,
		// restarted, paused again and left with backb.
		string o = host.Run("click mc_title/playb", "click botRight/playb", "click mc_selectA/m02/level/hit", "frames 6", "click mc_tutorial/closeb",
			"seconds 4", "key P", "frames 1", "click botLeft/restartb", "frames 2", "show", "vars", "key P", "frames 1", "click botLeft/backb", "frames 2", "show", "vars");
		string[] v = o.Split("deltaTime");
		// After restartb the scene is pista01 again at full speed, and the tutorial is shown.
		Assert.StartsWith("scene pista01 timeScale 1", Host.After(v[0], "scene "));
		Assert.Contains("mc_tutorial", v[0]);
		// currentLevel stays 2, so restart replays the same track.
		Assert.Equal("2", Host.Var(v[1], "currentLevel"));
		Assert.StartsWith("scene menu timeScale 1", Host.After(v[1], "scene "));
		// backb goes to the menu with the title, and faseMenu is 1.
		Assert.Contains("mc_title", v[1]);
		Assert.Equal("1", Host.Var(v[2], "faseMenu"));
	}

	[Fact]
	public void InterstitialIsRequestedAtRaceStartAndShownOnEnteringTheGarage()
	{
		// A paused race is left with backb and read three frames later.
		string o = Run(new Host(), Started, "key P", "frames 1", "click botLeft/backb", "frames 3");
		// The part after the first "Track select" holds the race and the return to the garage.
		string race = o.Split("Track select")[1];
		Assert.Contains("AdMob requestInterstital", race);
		// The display line comes after the request, and no display comes before "Track select".
		Assert.Contains("AdMob displayInterstital", race.Split("requestInterstital")[1]);
		Assert.DoesNotContain("displayInterstital", o.Split("Track select")[0]);
	}
}
