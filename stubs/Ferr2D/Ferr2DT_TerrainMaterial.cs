// Stand-in for the Ferr2D terrain tool's material asset: a plain Unity asset.
public class Ferr2DT_TerrainMaterial : UnityEngine.Object { }
