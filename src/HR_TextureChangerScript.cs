/*
 * On Awake, looks up the selected level's texture set and assigns its three textures to the brick,
 * concrete and pipe materials.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable so each set can be edited as an array element in the inspector.
/// </summary>
[System.Serializable]
public class EnvironmentTexture
{
	public Texture2D BrickTexture;
	public Texture2D ConcreteTexture;
	public Texture2D PipeTexture;
}
public class HR_TextureChangerScript : MonoBehaviour
{
    public EnvironmentTexture[] TextureArray;
    public Material BrickMaterial;
    public Material ConcreteMaterial;
    public Material PipeMaterial;
    /// <summary>
    /// Maps a level index to a TextureArray index, so LevelTexture[2] = 0 gives level 2 the first
    /// set.
    /// </summary>
    public int[] LevelTexture;
    
    void Awake()
    {
        BrickMaterial.mainTexture = TextureArray[LevelTexture[UHLevelManager.instance.selectedLevelIndex]].BrickTexture;
    	ConcreteMaterial.mainTexture = TextureArray[LevelTexture[UHLevelManager.instance.selectedLevelIndex]].ConcreteTexture;
    	PipeMaterial.mainTexture = TextureArray[LevelTexture[UHLevelManager.instance.selectedLevelIndex]].PipeTexture;
    }
}
