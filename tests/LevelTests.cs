using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class LevelTests {
	[Fact]
	public void ClockShowsMinutesAndHours () {
		GamePlay play = new GameObject ("GamePlay").AddComponent<GamePlay> ();
		Assert.Equal ("08:20", play.convertToHHMMSS (500));
		Assert.Equal ("01:02:05", play.convertToHHMMSS (3725));
	}
}
