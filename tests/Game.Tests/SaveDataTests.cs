/*
 * Checks the XML save data held by GameManager. The first boot creates both save files and logs a
 * line. Flags written before a second Boot read back afterward. Frame and weapon indices at or
 * past the collections' ends read false and leave the collection file unchanged.
 */
using System.IO;
using Xunit;

public class SaveDataTests : World
{
    [Fact]
    public void FirstStartCreatesTheSaveFilesAndAFreshStartReadsBackWhatWasSaved()
    {
        Boot();
        Frames(2);
        Assert.True(File.Exists(SaveDataFileName.FilePath));
        Assert.True(File.Exists(SaveDataFileName.CollectionFilePath));
        Assert.Contains("파일 생성", Output.ToString());

        GameManager.Instance.SaveFrameXMLFile(2, true);
        GameManager.Instance.SetUnlockCollectionXML(Collection.Weapon, 5, true);

        // The second Boot starts the game again, so these reads come from the files rather than
        // from the first run's memory.
        Boot();
        Frames(2);
        Assert.True(GameManager.Instance.LoadFrameXMLFile(2));
        Assert.False(GameManager.Instance.LoadFrameXMLFile(3));
        Assert.True(GameManager.Instance.GetUnlockCollectionXML(Collection.Weapon, 5));
        Assert.False(GameManager.Instance.GetUnlockCollectionXML(Collection.Weapon, 4));
    }

    [Fact]
    public void AnIndexAtOrPastACollectionsCountReadsFalseAndWritesNothing()
    {
        Boot();
        Frames(1);
        string before = File.ReadAllText(SaveDataFileName.CollectionFilePath);

        // Frame 6 and weapon 43 count as past the end. Neither these writes nor the frame save may
        // change a byte of the collection file, as the final comparison checks.
        GameManager.Instance.SetUnlockCollectionXML(Collection.Frame, 6, true);
        GameManager.Instance.SetUnlockCollectionXML(Collection.Weapon, 43, true);
        GameManager.Instance.SaveFrameXMLFile(6, true);

        Assert.False(GameManager.Instance.GetUnlockCollectionXML(Collection.Frame, 6));
        Assert.False(GameManager.Instance.GetUnlockCollectionXML(Collection.Weapon, 43));
        Assert.True(GameManager.Instance.GetUnlockCollectionXML(Collection.Frame, 5) == false);
        Assert.Equal(before, File.ReadAllText(SaveDataFileName.CollectionFilePath));
    }
}
