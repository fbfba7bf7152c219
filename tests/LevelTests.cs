/*
 * Drives Level through the same input lines a user would type and asserts on the bus script's
 * fields, the wheels, GUI.Drawn, Time and PlayerPrefs. The constructor points Console at a
 * StringWriter, so printed lines such as "interstitial shown", "sound: CarCrash" and "level load:
 * N" are read back through Said, which also empties the capture. Scene, GUI, Input, Time and
 * PlayerPrefs are static, so each test relies on a new Level's constructor and first Load to reset
 * them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Plays the example's scenes frame by frame through its own input lines; what the stand-ins print (ads,
// sounds, level loads) is read from the captured console.
public class LevelTests {
	readonly StringWriter printed = new StringWriter ();

	/// <summary>
	/// xUnit makes a new instance for each test, so each one begins with an empty capture.
	/// </summary>
	public LevelTests () { Console.SetOut (printed); }

	static Level Play (params string[] lines) {
		var level = new Level ("Bus");
		foreach (string line in lines) {
			level.Play (line);
		}
		return level;
	}

	// What was printed since the last call.
	string Said () {
		string text = printed.ToString ();
		printed.GetStringBuilder ().Clear ();
		return text;
	}

	static bool Drawn (string name) => GUI.Drawn.Any (d => d.name == name);

	static float WheelDrawnAt (string name) => GUI.Drawn.Single (d => d.name == name).rotation;

	[Fact]
	public void LevelStartFindsThePluginAndPassengersAndHidesTheDropOff () {
		Level level = Play ("");
		CanControlScript bus = level.Bus;
		bus.IsPauseAd = true;
		level.Play ("");
		Assert.Contains ("interstitial shown", Said ());
		PatrolMecScript[] walks = { bus.PatrolScript, bus.PatrolScript2, bus.PatrolScript3, bus.PatrolScript4, bus.PatrolScriptOut, bus.PatrolScriptOut2, bus.PatrolScriptOut3, bus.PatrolScriptOut4 };
		// Eight distinct non-null walks: each of the four passengers in both groups was found,
		// none twice.
		Assert.Equal (8, walks.Where (w => w != null).Distinct ().Count ());
		Assert.False (bus.PessengersOut.activeSelf);
		Assert.False (bus.Nav2.activeSelf);
		Assert.True (bus.Buttons.activeSelf);
	}

	[Fact]
	public void TimerCountsDownAndEndsTheGameAtZero () {
		// Ten frames of 0.1 s take one second off the 120 s goal.
		Level level = Play ("10");
		Assert.Equal ("01:59:00", level.Bus.Timertxt.text);
		// That makes 1199 frames, about 119.9 s; two more frames carry the count past 120 s.
		level.Play ("1189");
		Assert.False (Drawn ("GOBG"));
		level.Play ("2");
		Assert.True (Drawn ("GOBG"));
	}

	[Fact]
	public void SpeedComesFromWheelRpmAndDrivesEnginePitchAndSound () {
		// The pref token sets Sound on the first frame only; PlayerPrefs keeps it for the second.
		Level level = Play ("2 rpm:100 pref:Sound=1");
		AudioSource audio = level.Bus.audio;
		Assert.Equal ("Speed: 18 km/h", level.Bus.SpeedText.text);
		Assert.Equal (1.9f, audio.pitch, 3);
		Assert.False (audio.mute);
		level.Play ("2 rpm:300 pref:Sound=0");
		Assert.Equal (3f, audio.pitch);
		Assert.True (audio.mute);
	}

	[Fact]
	public void TouchesAndMouseDriveAndBrakeTheWheels () {
		Level level = Play ("key:Space");
		WheelCollider wheel = level.Bus.FL;
		Assert.Equal (100f, wheel.brakeTorque);
		level.Play ("");
		Assert.Equal (0f, wheel.brakeTorque);
		// Counting from the bottom left, 640:60 lies on BrakeTexture (600 to 680 across), 740:60
		// on AccTexture and 540:60 on ReverseT.
		level.Play ("touch:0:Stationary:640:60");
		Assert.Equal (100f, wheel.brakeTorque);
		level.Play ("touch:0:Stationary:740:60");
		Assert.Equal (50f, wheel.motorTorque, 3);
		Assert.Equal (0f, wheel.brakeTorque);
		level.Play ("touch:0:Stationary:740:60 rpm:230");
		Assert.Equal (0f, wheel.motorTorque);
		level.Play ("touch:0:Ended:740:60");
		Assert.Equal (10f, wheel.brakeTorque);
		level.Play ("touch:0:Stationary:540:60 rpm:0");
		Assert.Equal (-50f, wheel.motorTorque, 3);
		level.Play ("touch:0:Stationary:540:60 rpm:-60");
		Assert.Equal (0f, wheel.motorTorque);
		// The mouse is held in both frames, so this is a single press, made in the first one.
		level.Play ("2 mouse:540:60");
		Assert.True (level.Bus.Reverse);
		level.Play ("mouse:740:60 rpm:0");
		Assert.Equal (-50f, wheel.motorTorque, 3);
		Assert.True (level.Bus.Reverse);
	}

	[Fact]
	public void SteeringWheelTurnsWithItsTouchStopsAtTheMaximumAndSpringsBack () {
		Level level = Play ("touch:1:Began:155:280", "touch:1:Moved:266:168", "touch:1:Moved:266:168");
		CanControlScript bus = level.Bus;
		Assert.True (WheelDrawnAt ("steeringWheelTexture") > 80f);
		Assert.Equal (WheelDrawnAt ("steeringWheelTexture") / 20f, bus.FL.steerAngle, 3);
		Assert.Equal (bus.FL.steerAngle, bus.FR.steerAngle);
		// Quarter turns about 112 pixels from 154:168, all the same way, taking the wheel well
		// past its maximum.
		foreach (string point in new[] { "155:56", "42:168", "153:280", "155:280", "266:168", "155:56" }) {
			level.Play ("touch:1:Moved:" + point);
		}
		Assert.Equal (bus.SteerMaxAngle, WheelDrawnAt ("steeringWheelTexture"));
		level.Play ("touch:1:Ended:155:56");
		// Released, the wheel comes back 20 degrees a frame: five frames leave it 100 short of the
		// maximum.
		level.Play ("5");
		Assert.Equal (bus.SteerMaxAngle - 5 * 20f, WheelDrawnAt ("steeringWheelTexture"), 3);
		level.Play ("20");
		// A touch that begins away from the wheel, at 400:300, does not turn it.
		level.Play ("touch:2:Began:400:300");
		level.Play ("touch:2:Moved:500:168");
		Assert.Equal (0f, WheelDrawnAt ("steeringWheelTexture"));
	}

	[Fact]
	public void BusStopsShowTheirDoorButtonAndSwapTheStopTextures () {
		// No frame has run yet, so the first enter line also runs every Start, which Step calls
		// before sending the event.
		Level level = Play ();
		CanControlScript bus = level.Bus;
		foreach ((string tag, GUITexture door, GameObject arrow) in new[] { ("BusStop", bus.DoorT, bus.Arrow), ("BusStopEnd", bus.DoorCloseT, bus.ArrowEnd) }) {
			level.Play ("enter:" + tag);
			Assert.True (door.enabled);
			Assert.False (arrow.activeSelf);
			Assert.All (new[] { bus.BusStop1, bus.BusStop2 }, stop => Assert.Same (bus.BusonTop, stop.renderer.material.mainTexture));
			level.Play ("exit:" + tag);
			Assert.False (door.enabled);
			Assert.True (arrow.activeSelf);
			Assert.All (new[] { bus.BusStop1, bus.BusStop2 }, stop => Assert.Same (bus.BusStopT, stop.renderer.material.mainTexture));
		}
	}

	[Fact]
	public void DoorButtonAtAStopBoardsThePassengersThenGivesControlBack () {
		// 420:60 lies on DoorT (380 to 460 across, 20 to 100 up); away from a stop it changes
		// nothing.
		Level level = Play ("touch:0:Began:420:60");
		CanControlScript bus = level.Bus;
		Assert.False (bus.PessengerCam.activeSelf);
		Assert.False (bus.PatrolScript.enabled);
		level.Play ("enter:BusStop");
		level.Play ("touch:0:Began:420:60");
		Assert.True (bus.PessengerCam.activeSelf);
		Assert.False (bus.MainCam.activeSelf);
		Assert.All (new[] { bus.PatrolScript, bus.PatrolScript2, bus.PatrolScript3, bus.PatrolScript4 }, walk => Assert.True (walk.enabled));
		level.Play ("touch:0:Stationary:740:60");
		Assert.Equal (0f, bus.FL.motorTorque);
		// Walks move 0.2 units a frame, so the passenger 4 units out, Audience 5, needs 20 frames:
		// the 740:60 one, these 18 and the next.
		level.Play ("18");
		Assert.False (bus.PatrolScript.gameObject.activeSelf);
		Assert.True (bus.Pessengers.activeSelf);
		level.Play ("1");
		Assert.False (bus.Pessengers.activeSelf);
		level.Play ("19");
		Assert.True (bus.PessengerCam.activeSelf);
		level.Play ("2 touch:0:Stationary:740:60");
		Assert.False (bus.PessengerCam.activeSelf);
		Assert.True (bus.MainCam.activeSelf);
		Assert.True (bus.Nav2.activeSelf);
		Assert.Equal (50f, bus.FL.motorTorque, 3);
	}

	[Fact]
	public void DropOffAtTheEndStopCompletesTheLevelAndSavesProgress () {
		Level level = Play ("enter:BusStopEnd", "touch:0:Began:420:150");
		Assert.True (level.Bus.PessengersOut.activeSelf);
		Assert.True (level.Bus.PessengerOutCam.activeSelf);
		level.Play ("20");
		Assert.False (Drawn ("LCBG"));
		level.Play ("2");
		Assert.True (Drawn ("LCBG"));
		Assert.Equal (1, PlayerPrefs.GetInt ("L1Completed"));
		level.Play ("3");
		Assert.Single (Said ().Split ('\n'), line => line == "interstitial shown");
		// GUI y is 480 minus the mouse y, so this clicks at 200:240; the loaded index 3 rebuilds
		// the bus scene.
		level.Play ("mouse:200:240");
		Assert.Contains ("level load: 3", Said ());
		// Load leaves PlayerPrefs alone, so L1Completed stays while the same drop-off in level 3
		// sets L2Completed.
		level.Play ("enter:BusStopEnd");
		level.Play ("touch:0:Began:420:150");
		level.Play ("22");
		Assert.Equal (1, PlayerPrefs.GetInt ("L2Completed"));
	}

	[Fact]
	public void TrafficCarHitsCountAsCrashesAndTheSixthEndsTheGame () {
		// The Wall hit on the second line is not counted: one crash and one crash sound.
		Level level = Play ("hit:trafficCar", "hit:Wall");
		Assert.Equal ("Crashed: 1", level.Bus.Crashtxt.text);
		Assert.Single (Said ().Split ('\n'), line => line == "sound: CarCrash");
		for (int crash = 2; crash <= 5; crash++) {
			level.Play ("hit:trafficCar");
		}
		Assert.False (Drawn ("GOBG"));
		level.Play ("hit:trafficCar");
		Assert.True (Drawn ("GOBG"));
	}

	[Fact]
	public void PauseStopsTimeAndItsButtonsResumeCloseRestartOrLeave () {
		Level level = Play ("key:Escape pref:Sound=1");
		Assert.True (Drawn ("GPBG"));
		// With timeScale 0, deltaTime is 0, so anything moved by deltaTime stands still while
		// paused.
		Assert.Equal (0f, Time.timeScale);
		Assert.True (level.Bus.audio.mute);
		level.Play ("");
		Assert.Contains ("interstitial shown", Said ());
		level.Play ("mouse:200:240");
		Assert.Equal (1f, Time.timeScale);
		level.Play ("touch:0:Began:760:440");
		Assert.Equal (0f, Time.timeScale);
		level.Play ("mouse:700:30");
		Assert.Equal (1f, Time.timeScale);
		level.Play ("");
		Assert.False (Drawn ("GPBG"));
		// A line without the key comes between each pair, so every Escape is a fresh key down.
		level.Play ("key:Escape");
		level.Play ("mouse:380:240");
		Assert.Contains ("level load: 2", Said ());
		level.Play ("key:Escape");
		level.Play ("mouse:560:240");
		Assert.Contains ("level load: 0", Said ());
		Assert.True (level.Ended);
	}

	[Fact]
	public void GameOverHidesTheButtonsAndOffersRestartOrTheMenu () {
		// 1201 frames are 120.1 s, past the 120 s goal.
		Level level = Play ("1201");
		Assert.False (level.Bus.Buttons.activeSelf);
		level.Play ("3");
		Assert.Single (Said ().Split ('\n'), line => line == "interstitial shown");
		level.Play ("mouse:300:240");
		Assert.Contains ("level load: 2", Said ());
		// Load builds a new bus with a 120 s goal, so game over needs the full 1201 frames again.
		level.Play ("1201");
		level.Play ("mouse:500:240");
		Assert.Contains ("level load: 0", Said ());
	}

	[Fact]
	public void CarControlWheelTurnsStopsAtItsMaximumAndSpringsBackWithItsPivot () {
		var level = new Level ("CarControl");
		// Clockwise around the wheel's pivot, which is at 165:43 on the screen.
		level.Play ("touch:0:Began:164:73");
		level.Play ("touch:0:Moved:195:43");
		Assert.True (level.Wheel.wheelAngle > 80f);
		Assert.Equal (level.Wheel.wheelAngle, WheelDrawnAt ("PivotT"));
		// Each point is 30 pixels from the pivot and a quarter turn on from the last, so these
		// five add more than a full turn.
		foreach (string point in new[] { "166:13", "135:43", "164:73", "195:43", "166:13" }) {
			level.Play ("touch:0:Moved:" + point);
		}
		Assert.Equal (level.Wheel.MaxRotAngle, level.Wheel.wheelAngle);
		level.Play ("touch:0:Ended:166:13");
		level.Play ("5");
		Assert.Equal (level.Wheel.MaxRotAngle - 5 * 20f, level.Wheel.wheelAngle, 3);
		level.Play ("20");
		level.Play ("touch:1:Began:400:300");
		level.Play ("touch:1:Moved:500:100");
		Assert.Equal (0f, level.Wheel.wheelAngle);
		Assert.Equal (0f, WheelDrawnAt ("SteeringWheel"));
	}
}
