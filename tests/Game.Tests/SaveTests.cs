using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
	[Fact]
	public void ShipProgressSurvivesSaveAndLoad()
	{
		var dir = Directory.CreateTempSubdirectory().FullName;
		Engine.Reset();
		var ship = new GameObject("ship").AddComponent<ShipController>();
		ship.savepath = dir;
		ship.Resources = 12345;
		ship.hullLevel = 2;
		ship.Save();
		var other = new GameObject("other").AddComponent<ShipController>();
		other.savepath = dir;
		other.Load();
		Assert.Equal(12345, other.Resources);
		Assert.Equal(2, other.hullLevel);
	}
}
