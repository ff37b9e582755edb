/*
 * Checks that text saved through the store comes back unchanged, that the file on disk holds
 * something other than that text, and that a file never written reads back as null.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void ASaveReadsBackTheSameTextAndAMissingOneReadsNull()
    {
        // Each run gets a new folder, so no file left from an earlier run can answer the reads.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "program-save-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Application.persistentDataPath);
        WriteReadDJsonData store = new GameObject("saves").AddComponent<WriteReadDJsonData>();
        string json = "[{\"Key\":\"1001\",\"Level\":1,\"Piece\":0}]";
        store.ForceSaveJson(json, "DFJsonData.json");
        Assert.NotEqual(json, File.ReadAllText(Path.Combine(Application.persistentDataPath, "DFJsonData.json")));
        Assert.Equal(json, store.LoadJsonFromFile("DFJsonData.json"));
        Assert.Null(store.LoadJsonFromFile("missing.json"));
    }
}
