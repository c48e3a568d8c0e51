using System.IO;
using UnityEngine;
using Xunit;

public class SaveFileTests
{
	[Fact]
	public void SaveGameValuesComeBackFromTheFile()
	{
		string path = Path.Combine(Path.GetTempPath(), "savefile-" + System.Guid.NewGuid() + ".txt");
		SaveFile.FilePath = path;
		SaveGame save = new GameObject("save").AddComponent<SaveGame>();
		save.SaveString("name", "a=b\nc#d");
		save.SaveInt("count", 42);
		save.SaveVector3("where", new Vector3(1.5f, -2f, 3f));
		SaveFile.Flush();
		Assert.True(SaveFile.FileExists());

		// Another path, then back: the store is read again from the file.
		string copy = path + ".copy";
		File.Copy(path, copy);
		SaveFile.FilePath = copy;
		Assert.Equal("a=b\nc#d", save.LoadString("name"));
		Assert.Equal(42, save.LoadInt("count"));
		Assert.Equal(new Vector3(1.5f, -2f, 3f), save.LoadVector3("where"));
		Assert.False(SaveFile.HasKey("missing"));
	}
}
