/*
 * Checks track 1's world objects after ToRace: traffic cars, crossings, the chase and free
 * cameras, the arrow, the pedestrian and the checkpoint. contact and place commands create
 * collisions, trigger entries and poses directly, and obj and get printouts are read back. Vec
 * pulls a vector such as pos, euler, velocity or color from the n-th obj line for a path. get
 * lines print as path, component, field = value, and are read with Contains or Host.Var. The first
 * three tests leave the tutorial open; the last two close it and drive.
 */
using System;
using System.Linq;
using Xunit;

// The race world: traffic, crossings, cameras, the arrow, the pedestrian and the checkpoint.
public class WorldTests
{
	/// <summary>
	/// Invariant culture makes decimals parse the same under any system locale.
	/// </summary>
	static float Num(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

	// The numbers after "word (" on the n-th line (the last by default) of obj's printout for path.
	static float[] Vec(string output, string path, string word, int n = -1)
	{
		// Requiring a space after the path keeps autoTrafico0 apart from autoTrafico0/carroseria
		// and autoTrafico100, whose lines start differently.
		var lines = output.Split('\n').Where(l => l.StartsWith(path + " ") && l.Contains(word + " (")).ToList();
		// n counts matching lines from 0; with too few matches the index throws and the test
		// fails.
		string line = lines[n < 0 ? lines.Count - 1 : n];
		// For example, "velocity (8, 0, 0)" gives [8, 0, 0].
		return line.Split(word + " (")[1].Split(')')[0].Split(", ").Select(Num).ToArray();
	}

	/// <summary>
	/// Every world test starts on a running track 1.
	/// </summary>
	static string Run(Host host, params string[] commands) { return host.Run(MenuTests.ToRace.Concat(commands).ToArray()); }

	[Fact]
	public void TrafficDrivesSwervesFadesAfterACrashAndRespawnsWhenItsLaneIsFree()
	{
		// Two cars are read; autoTrafico10 is placed on its side; autoTrafico8 meets autoTrafico6
		// and autoTrafico2 meets autoTrafico0; then cars 0 and 2 hit the curb, vereda. Readings
		// follow at 3 s, at 4.1 s and after autoTrafico4 leaves finPistaS2.
		string o = Run(new Host(), "frames 6", "obj autoTrafico0", "obj autoTrafico100", "place autoTrafico10 -300 0 10 0 90 90", "contact trigger enter autoTrafico8 autoTrafico6", "frames 6", "obj autoTrafico8",
			"contact trigger enter autoTrafico2 autoTrafico0", "contact collision enter autoTrafico0 vereda", "contact collision enter autoTrafico2 vereda", "seconds 3", "obj autoTrafico0/carroseria", "obj autoTrafico8", "get autoTrafico10 autoTrafico reaparicionFlag",
			"seconds 1.1", "get autoTrafico0 autoTrafico reaparicionFlag", "get autoTrafico2 autoTrafico reaparicionFlag", "obj autoTrafico2/carroseria", "obj autoTrafico0",
			"contact trigger exit autoTrafico4 finPistaS2", "frames 4", "get autoTrafico2 autoTrafico reaparicionFlag", "obj autoTrafico2/carroseria",
			"contact trigger enter autoTrafico2 autoTrafico0", "get autoTrafico2 autoTrafico faseEsquivar");
		// Level 1 puts horizontal cars in row 0 and vertical ones in column 2, each a slot of 90 behind the last.
		float[] p = Vec(o, "autoTrafico0", "pos", 0);
		// Six frames in, car 0 is near x -90 in the row at z 10, moving along +x at 8.
		Assert.InRange(p[0], -90, -88);
		Assert.Equal(10, p[2]);
		Assert.Equal(new float[] { 8, 0, 0 }, Vec(o, "autoTrafico0", "velocity", 0));
		p = Vec(o, "autoTrafico100", "pos");
		// Car 100 sits in the column at x -428, near z 90.
		Assert.Equal(-428, p[0]);
		Assert.InRange(p[2], 88, 90);
		// Six frames after its trigger, car 8 has turned off its 90 heading; three seconds later,
		// in its second printout, it is back on 90.
		Assert.NotEqual(90, Vec(o, "autoTrafico8", "euler", 0)[1]);
		Assert.Equal(90, Vec(o, "autoTrafico8", "euler", 1)[1]);
		// Three seconds after hitting the curb, car 0's body is partly faded, with alpha between
		// 0.1 and 0.6.
		Assert.InRange(Vec(o, "autoTrafico0/carroseria", "color", 0)[3], 0.1f, 0.6f);
		// At 4.1 s car 0 is back at flag 0, and its second printout puts it between x 0 and 2.
		Assert.Contains("autoTrafico0 autoTrafico reaparicionFlag = 0", o);
		// A car left on its side fades after 3 s.
		Assert.Contains("autoTrafico10 autoTrafico reaparicionFlag = 1", o);
		// Car 2, which crashed at the same time, waits at flag 2 with its body hidden until
		// autoTrafico4 leaves finPistaS2; four frames later it is at 0 and drawn opaque white.
		Assert.Contains("autoTrafico2 autoTrafico reaparicionFlag = 2", o);
		Assert.Contains("autoTrafico2/carroseria pos", o);
		Assert.Contains("renderer off", o.Split("autoTrafico2/carroseria pos")[1].Split('\n')[0]);
		Assert.InRange(Vec(o, "autoTrafico0", "pos", 1)[0], 0, 2);
		Assert.Contains("autoTrafico2 autoTrafico reaparicionFlag = 0", o);
		Assert.Contains("renderer on color (1, 1, 1, 1)", o.Split("autoTrafico2/carroseria pos")[2]);
		// A car that crashed while swerving swerves again after its respawn.
		Assert.Contains("autoTrafico2 autoTrafico faseEsquivar = 3", o);
	}

	[Fact]
	public void TrafficBumpsPushBackAndOnlyWreckATurnedCarAndSwervesEndStraightOnEitherSide()
	{
		// A bump first; then a swerve trigger with a bump half a second in, and a second trigger;
		// then a light bump at heading -5; then two more swerve triggers.
		string o = Run(new Host(), "frames 6", "contact collision enter autoTrafico8 autoTrafico6", "frames 1", "obj autoTrafico8",
			"contact trigger enter autoTrafico8 autoTrafico6", "seconds 0.5", "get autoTrafico8 autoTrafico faseEsquivar", "contact collision enter autoTrafico8 autoTrafico6",
			"seconds 1", "contact trigger enter autoTrafico8 autoTrafico6", "get autoTrafico8 autoTrafico faseEsquivar",
			"place autoTrafico101 -20 0 50 0 -5 0", "contact collision enter autoTrafico101 autoTrafico103", "get autoTrafico101 autoTrafico chocado",
			"contact trigger enter autoTrafico103 autoTrafico101", "contact trigger enter autoTrafico107 autoTrafico105", "get autoTrafico107 autoTrafico anguloEsquivar",
			"seconds 3", "get autoTrafico107 autoTrafico faseEsquivar", "obj autoTrafico107");
		// The bump pushes the car back along its heading (90), not sideways.
		Assert.Equal(new float[] { 6, 0, 0 }, Vec(o, "autoTrafico8", "velocity"));
		// A bump while it straightens out of a swerve leaves the car free to swerve again.
		string[] fase = o.Split("autoTrafico8 autoTrafico faseEsquivar = ");
		// fase[1] is the reading half a second into the swerve, and fase[2] is the reading after
		// the second trigger.
		Assert.StartsWith("5\n", fase[1]);
		Assert.StartsWith("3\n", fase[2]);
		// 5 degrees to the left of a heading of 0 is still a light bump.
		Assert.Contains("autoTrafico101 autoTrafico chocado = 0", o);
		// A swerve to the left of a heading of 0 ends straight.
		Assert.Contains("autoTrafico107 autoTrafico anguloEsquivar = -20", o);
		Assert.Contains("autoTrafico107 autoTrafico faseEsquivar = 0", o);
		// Three seconds after that swerve began, the heading is exactly 0.
		Assert.Equal(0, Vec(o, "autoTrafico107", "euler")[1]);
	}

	[Fact]
	public void CrossingInTheAmbulancesDirectionMovesTheTrafficLane()
	{
		// Two crossing triggers, cruce1_2_1 and then cruce1_1_0, each followed by three frames and
		// readings of car 100's lane id and pose; car 0's id is read at the end.
		string o = Run(new Host(), "contact trigger enter AmbulanciaCars TriggersCrucesHorizontal/cruce1_2_1", "frames 3", "vars", "get autoTrafico100 autoTrafico idMatrix",
			"obj autoTrafico100", "contact trigger enter AmbulanciaCars TriggersCrucesHorizontal/cruce1_1_0", "frames 3", "vars",
			"get autoTrafico100 autoTrafico idMatrix", "obj autoTrafico100", "get autoTrafico0 autoTrafico idMatrix");
		string[] v = o.Split("deltaTime");
		// Three frames after each crossing, cambiaAutosParametros reads 0,0,0,0.
		Assert.Equal("0,0,0,0", Host.Var(v[1], "cambiaAutosParametros"));
		// After the first crossing, car 100 has id 2 and stays in the column near x -428.
		Assert.Contains("idMatrix = 2", v[1]);
		Assert.InRange(Vec(v[1], "autoTrafico100", "pos")[0], -429, -427);
		Assert.Equal("0,0,0,0", Host.Var(v[2], "cambiaAutosParametros"));
		// The second crossing gives it id 1 and moves it to near x -219 within three frames, while
		// car 0 keeps id 0.
		Assert.Contains("autoTrafico100 autoTrafico idMatrix = 1", v[2]);
		Assert.InRange(Vec(v[2], "autoTrafico100", "pos")[0], -220, -218);
		Assert.Contains("autoTrafico0 autoTrafico idMatrix = 0", v[2]);
	}

	[Fact]
	public void ChaseAndFreeCamerasFollowTheAmbulance()
	{
		// The tutorial is closed and the race runs 6 s before the car and both cameras are read;
		// the free camera is then pushed sideways and scrolled in for 3 s, then scrolled out for 3
		// s.
		string o = Run(new Host(), "click mc_tutorial/closeb", "seconds 6", "obj AmbulanciaCars", "obj MainCamera", "obj CamaraLibre", "axis Sideways 1",
			"axis Mouse ScrollWheel 5", "seconds 3", "obj CamaraLibre", "axis Mouse ScrollWheel -5", "seconds 3", "obj CamaraLibre", "get CamaraLibre Camera depthTextureMode");
		float[] car = Vec(o, "AmbulanciaCars", "pos"), cam = Vec(o, "MainCamera", "pos");
		// The distance is measured from a point 2 above the car: with the car at the origin and
		// the camera at (0, 8, 8), it is the square root of 6 squared plus 8 squared, which is 10.
		float d = (float)Math.Sqrt(Math.Pow(cam[0] - car[0], 2) + Math.Pow(cam[1] - car[1] - 2, 2) + Math.Pow(cam[2] - car[2], 2));
		Assert.InRange(d, 9.9f, 10.1f);
		string[] free = o.Split("CamaraLibre pos");
		// The sideways axis moved the free camera.
		Assert.NotEqual(free[1].Split(" euler")[0], free[2].Split(" euler")[0]);
		// Scrolling in narrows fov to between 10 and 11; scrolling out widens it to between 59 and
		// 60.
		Assert.InRange(Num(free[2].Split("fov ")[1].Split('\n')[0]), 10, 11);
		Assert.InRange(Num(free[3].Split("fov ")[1].Split('\n')[0]), 59, 60);
		Assert.Contains("depthTextureMode = Depth", o);
	}

	[Fact]
	public void ArrowPointsAtTheAccidentPedestrianJumpsAndCheckpointSeesTheTop()
	{
		Host host = new Host();
		// The car drives 4 s and steers right for 2 s, then the car and its child EL GIRADOR are
		// read, followed by the pedestrian and the checkpoint.
		string o = Run(host, "click mc_tutorial/closeb", "seconds 4", "drag botLeft/volante 100 0", "seconds 2", "obj AmbulanciaCars", "obj AmbulanciaCars/EL GIRADOR",
			"contact trigger enter AmbulanciaCars peaton", "frames 1", "obj peaton", "seconds 1.1", "obj peaton", "seconds 1", "obj peaton",
			"contact trigger enter AmbulanciaCars checkpoint", "contact trigger enter AmbulanciaCars/top checkpoint");
		float[] car = Vec(o, "AmbulanciaCars", "pos");
		// This is the bearing from the car to x 100, z 300, measured from +z toward +x. With car x
		// above 105 it is negative, so 360 is added to compare with euler y: a car at (110, 0,
		// 290) gives -45, which reads as 315.
		double bearing = Math.Atan2(100 - car[0], 300 - car[2]) * 180 / Math.PI;
		Assert.True(car[0] > 105);
		Assert.InRange(Vec(o, "AmbulanciaCars/EL GIRADOR", "euler")[1], bearing + 360 - 1, bearing + 360 + 1);
		string[] ped = o.Split("peaton pos");
		// The pedestrian is jumping one frame after the trigger, standing 1.1 s later and playing
		// nothing 1 s after that.
		Assert.EndsWith("playing salto", ped[1].Split('\n')[0]);
		Assert.EndsWith("playing stand", ped[2].Split('\n')[0]);
		Assert.EndsWith("playing none", ped[3].Split('\n')[0]);
		// Two entries, by the car and by its top child, leave exactly one such log line.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(host.Log, "AQUI TAMO BIEN!"));
	}
}
