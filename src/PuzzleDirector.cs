using UnityEngine;

/// <summary>
/// Sets the tile layout on the generator before asking the board loader to build, so the board is
/// generated from this string.
/// </summary>
public class PuzzleDirector : MonoBehaviour {
	
	public BoardLoader _boardLoader;
	public TileGenerator _tileGenerator;
	
	public PuzzleDirector() {
	}

	// Use this for initialization
	void Start () {
		// The tile string must be assigned before GeneratePuzzleBoard runs; swapping these two
		// lines would build from whatever list was there before.
		_tileGenerator.tileList = "000M0000000M0P000000PKK0000M0000000PM000000P000K00000M0KM00PP";
		_boardLoader.GeneratePuzzleBoard();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
