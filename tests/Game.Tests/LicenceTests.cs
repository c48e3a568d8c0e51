using UnityEngine;
using Xunit;

public class LicenceTests
{
	[Fact]
	public void GuardianRefusesEmptyShortAndWrongCheckKeys()
	{
		uint[] keys = new uint[] { 1, 6, 11, 25 };
		Guardian.Init(keys);
		Guardian.Spacing = 6;
		Assert.False(Guardian.ValidateKey("", 0, keys[0]));
		Assert.False(Guardian.ValidateKey("0A1B2C-3D4E5F", 0, keys[0]));
		// Well formed: four groups of six hex digits, but the check part is not the body's.
		Assert.False(Guardian.ValidateKey("0A1B2C-3D4E5F-000000-000000", 0, keys[0]));
		Assert.False(Guardian.ValidateKey("0A1B2C-3D4E5F-FFFFFF-FFFFFF", 3, keys[3]));
	}
}
