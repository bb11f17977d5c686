/*
 * Side window that also shows a 3D puzzle prize. Start detaches and places the puzzle and hands
 * the puzzle item to the prize. Hiding the window also shrinks the prize, which destroys itself.
 */
using UnityEngine;

public class TakePuzzleWindow : SidesWindow {
    public Transform        puzzle;
    public PuzzlePrize      puzzlePrize;

    [HideInInspector]
    public PuzzleItemProfile puzzleItem;

    protected override void Start () {
        base.Start();
        // The puzzle is detached to the scene root, so the following position and scale are world
        // values: z -20 and 1.75 times unit scale.
        puzzle.SetParent(null, true);
        puzzle.localPosition = new Vector3(0, 0, -20);
        puzzle.localScale = Vector3.one * 1.75f;
        puzzlePrize.puzzleItem = puzzleItem;
    }

    void OnDestroy () {
        puzzleItem = null;
        puzzlePrize = null;
    }

    protected override void HideWindow (bool immediate = false) {
        base.HideWindow(immediate);
        puzzlePrize.Hide();
    }
}
