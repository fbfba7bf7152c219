using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Plays the example's scenes frame by frame through its own input handling; what the stand-ins print
// (ads, sounds, level loads) is read from the captured console.
public class LevelTests {
	readonly StringWriter printed = new StringWriter ();

	public LevelTests () { Console.SetOut (printed); }

	static Level Play (params string[] lines) {
		var level = new Level ("Bus");
		foreach (string line in lines) {
			level.Play (line);
		}
		return level;
	}

	[Fact]
	public void LevelStartFindsThePluginAndPassengersAndHidesTheDropOff () {
		Level level = Play ("");
		CanControlScript bus = level.Bus;
		bus.IsPauseAd = true;
		level.Play ("");
		Assert.Contains ("interstitial shown", printed.ToString ());
		PatrolMecScript[] walks = { bus.PetrolScript, bus.PetrolScript2, bus.PetrolScript3, bus.PetrolScript4, bus.PetrolScriptOut, bus.PetrolScriptOut2, bus.PetrolScriptOut3, bus.PetrolScriptOut4 };
		Assert.Equal (8, walks.Where (w => w != null).Distinct ().Count ());
		Assert.False (bus.PessengersOut.activeSelf);
		Assert.False (bus.Nav2.activeSelf);
		Assert.True (bus.Buttons.activeSelf);
	}
}
