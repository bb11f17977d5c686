/*
 * Holds the saved state of one puzzle: a rows×cols grid of item profiles in row-major order. Each
 * item gets random paired side kinds that mate with its neighbour's across every shared edge. Item
 * changes arrive through OnItemChange, which recomputes completion, raises OnChange and unlocks
 * the puzzle once an item is no longer hidden. GetJSON writes the state as a compact JSON object,
 * and UpdateFromJSON reads it back, matching items by column and row.
 */
using UnityEngine;
using System.Linq;
using DG.Tweening;

public class PuzzleProfile {
    public delegate void EventHandler(PuzzleProfile puzzle);
    public event PuzzleProfile.EventHandler OnStateChange;
    public event PuzzleProfile.EventHandler OnChange;

    public PuzzleInfo info;
    public PuzzleItemProfile[] items;

    private PuzzleState mState;
    private bool mUnlockShown;
    private bool mIsCompleted;

    public PuzzleProfile(PuzzleInfo info) {
        this.info = info;

        // Создание предметов
        items = new PuzzleItemProfile[info.rows * info.cols];
        int index = 0;
        for (int rowIndex = 0; rowIndex < info.rows; rowIndex++) {
            for (int colIndex = 0; colIndex < info.cols; colIndex++) {
                var item = new PuzzleItemProfile(this, colIndex, rowIndex);
                item.OnChange += OnItemChange;
                items[index] = item;
                index++;
            }
        }

        // Определение типов сторон для предметов
        index = 0;
        for (int rowIndex = 0; rowIndex < info.rows; rowIndex++) {
            for (int colIndex = 0; colIndex < info.cols; colIndex++) {
                var item = items[index];
                // Нижняя боковина
                if (rowIndex == info.rows - 1) {
                    item.sideKinds[0] = PuzzleItemSideKind.Edge; // края
                } else {
                    // Random.Range with ints excludes the upper bound, so the result is kind 1 or
                    // 2.
                    item.sideKinds[0] = (PuzzleItemSideKind)Random.Range(1, 3); // любая парная сторона, кроме боковой
                }
                // Правая боковина
                if (colIndex == info.cols - 1) {
                    item.sideKinds[1] = PuzzleItemSideKind.Edge; // края
                } else {
                    item.sideKinds[1] = (PuzzleItemSideKind)Random.Range(1, 3); // любая парная сторона, кроме боковой
                }
                // Верхняя боковина
                if (rowIndex == 0) {
                    item.sideKinds[2] = PuzzleItemSideKind.Edge; // края
                } else {
                    var upperItem = items[index - info.cols];
                    // 3 − k swaps kinds 1 and 2, so a bottom side of 1 above gives a top side of 2
                    // here, and the two mate.
                    int kind = 3 - (int)upperItem.sideKinds[0];
                    item.sideKinds[2] = (PuzzleItemSideKind)kind; // любая парная сторона, не равная нижней боковине предмета сверху
                }
                // Левая боковина
                if (colIndex == 0) {
                    item.sideKinds[3] = PuzzleItemSideKind.Edge; // края
                } else {
                    var leftItem = items[index - 1];
                    int kind = 3 - (int)leftItem.sideKinds[1];
                    item.sideKinds[3] = (PuzzleItemSideKind)kind; // любая парная сторона, не равная правой боковине предмета слева
                }
                index++;
            }
        }
    }

    public PuzzleState state {
        get {
            return this.mState;
        }
        set {
            // OnStateChange fires before OnChange; setting the same value fires neither.
            if (this.mState != value) {
                this.mState = value;
                if (OnStateChange != null) {
                    OnStateChange(this);
                }
                if (OnChange != null) {
                    OnChange(this);
                }
            }
        }
    }

    public bool unlockShown {
        get {
            return this.mUnlockShown;
        }
        set {
            if (this.mUnlockShown != value) {
                this.mUnlockShown = value;
                if (OnChange != null) {
                    OnChange(this);
                }
            }
        }
    }

    public bool isCompleted {
        get {
            return this.mIsCompleted;
        }
    }

    private void UpdateCompleteness() {
        // With no items the loop never runs, so an empty puzzle counts as completed.
        this.mIsCompleted = true;
        foreach (var item in items) {
            if (item.state != PuzzleItemState.Placed) {
                this.mIsCompleted = false;
                break;
            }
        }
    }

    /// <summary>
    /// isCompleted is a cached value, refreshed here on every item change and after loading.
    /// </summary>
    private void OnItemChange(PuzzleItemProfile item) {
        UpdateCompleteness();

        if (OnChange != null) {
            OnChange(this);
        }

        // Every non-hidden change assigns Unlocked, but the setter fires events only on the first
        // real change. Such a change can raise OnChange twice.
        if (item.state != PuzzleItemState.Hidden) {
            state = PuzzleState.Unlocked;
        }
    }

    /// <summary>
    /// Linear scan; returns null for a position outside the grid.
    /// </summary>
    public PuzzleItemProfile GetItem(int col, int row) {
        foreach (var item in items) {
            if (item.col == col && item.row == row) {
                return item;
            }
        }
        return null;
    }

    // Количество предметов
    public int itemsCount {
        get {
            return items.Length;
        }
    }

    // Количество скрытых предметов
    public int hiddenItemsCount {
        get {
            var hiddenItems = items.Where(c => c.state == PuzzleItemState.Hidden).ToList();
            return hiddenItems.Count;
        }
    }

    // Количество выложенных предметов
    public int shownItemsCount {
        get {
            var shownItems = items.Where(c => c.state == PuzzleItemState.Shown).ToList();
            return shownItems.Count;
        }
    }

    // Количество размещенных предметов
    public int placedItemsCount {
        get {
            var placedItems = items.Where(c => c.state == PuzzleItemState.Placed).ToList();
            return placedItems.Count;
        }
    }

    // Количество предметов, с которыми можно взаимодействовать
    public int availableItemsCount {
        // Counts items in the Shown or Placed state.
        get {
            return shownItemsCount + placedItemsCount;
        }
    }

    // Количество новых предметов
    public int newItemsCount {
        get {
            // An item counts as new while it is shown but its alreadyDisplayed flag is not set.
            var newItems = items.Where(c => c.state == PuzzleItemState.Shown && !c.alreadyDisplayed).ToList();
            return newItems.Count;
        }
    }

    // Получение скрытого предмета
    public PuzzleItemProfile GetRandomHiddenItem() {
        var hiddenItems = items.Where(c => c.state == PuzzleItemState.Hidden).ToList();
        if (hiddenItems.Count == 0) {
            return null;
        }
        // The int overload excludes the upper bound, so every hidden item is equally likely.
        return hiddenItems[Random.Range(0, hiddenItems.Count)];
    }

    // Сброс
    public void Clear() {
        // Fields are set directly, so no puzzle events fire during a reset.
        mState = PuzzleState.Locked;
        mUnlockShown = false;
        mIsCompleted = false;

        foreach (var item in items) {
            item.Clear();
        }
    }

    // Применение профиля из JSON дерева
    public void UpdateFromJSON(SimpleJSON.JSONNode jsonNode) {
        // Keys: "s" is the state, "u" is unlockShown as 1 or 0, "itm" lists the items. Fields are
        // set without events. Entries outside the grid are skipped, and items with no entry keep
        // their current state.
        mState = (PuzzleState)jsonNode["s"].AsInt;
        mUnlockShown = jsonNode["u"].AsInt == 1;
        for (int i = 0; i < jsonNode["itm"].Count; i++) {
            var item = GetItem(jsonNode["itm"][i]["c"].AsInt, jsonNode["itm"][i]["r"].AsInt);
            if (item != null) {
                item.UpdateFromJSON(jsonNode["itm"][i]);
            }
        }

        // Completion is recomputed directly because loading raises no events.
        UpdateCompleteness();
    }

    // Получение JSON
    public string GetJSON() {
        string json = "{";
        // The id is written for the caller's use; UpdateFromJSON does not read it back.
        json += "\"id\":" + info.id + ",";
        json += "\"s\":" + (int)mState + ",";
        json += "\"u\":" + (mUnlockShown ? 1 : 0) + ",";
        json += "\"itm\":[";
        // Commas go only between items, giving for example {"id":3,"s":1,"u":0,"itm":[a,b]}.
        for (int i = 0; i < items.Length; i++) {
            json += items[i].GetJSON();
            if (i < items.Length - 1) {
                json += ",";
            }
        }
        json += "]";
        json += "}";
        return json;
    }
}
