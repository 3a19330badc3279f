using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A scroll list asking its delegates for the number of cells, the size and the transform of each.
/// Cells are laid out one after another along the scroll direction. A reload puts the shown cells
/// back for reuse, by identifier, which DequeueReusabelCell hands out again.
/// </summary>
public class TableView : ScrollRect
{
    public delegate int NumberOfCells(TableView t);
    public delegate float SizeOfIndex(TableView t, int i);
    public delegate RectTransform TransformOfIndex(TableView t, int i);
    public delegate string IdentifierOfIndex(TableView t, int i);

    /// <summary>
    /// Where ReloadData leaves the list; an index of 0 or more scrolls to that cell.
    /// </summary>
    public static class State
    {
        public const int Retain = -2;
        public const int Top = -1;
        public const int TopWithAnimation = -3;
    }

    public NumberOfCells delegateNumberOfCells;
    public SizeOfIndex delegateSizeOfIndex;
    public TransformOfIndex delegateTransformOfIndex;
    public IdentifierOfIndex delegateIdentifierOfIndex;

    /// <summary>
    /// Called with the content each time the list moves.
    /// </summary>
    public System.Action<Transform> MoveCB;

    private List<RectTransform> cells = new List<RectTransform>();
    private Dictionary<RectTransform, string> cellIdentifiers = new Dictionary<RectTransform, string>();
    private Dictionary<string, Queue<RectTransform>> reusableCells = new Dictionary<string, Queue<RectTransform>>();
    private List<float> cellStarts = new List<float>();

    private RectTransform Content
    {
        get { return content != null ? content : (RectTransform)transform; }
    }

    private string Identifier(int i)
    {
        string identifier = delegateIdentifierOfIndex != null ? delegateIdentifierOfIndex(this, i) : null;
        return identifier ?? string.Empty;
    }

    /// <summary>
    /// A cell put back for reuse with the identifier of index i, or null.
    /// </summary>
    public RectTransform DequeueReusabelCell(int i)
    {
        Queue<RectTransform> queue;
        while (reusableCells.TryGetValue(Identifier(i), out queue) && queue.Count > 0)
        {
            RectTransform cell = queue.Dequeue();
            if (cell != null)
            {
                return cell;
            }
        }
        return null;
    }

    public void ReloadData(int index = State.Retain, bool animated = true)
    {
        for (int i = 0; i < cells.Count; i++)
        {
            RectTransform cell = cells[i];
            if (cell == null)
            {
                continue;
            }
            string identifier = cellIdentifiers[cell];
            if (!reusableCells.ContainsKey(identifier))
            {
                reusableCells[identifier] = new Queue<RectTransform>();
            }
            reusableCells[identifier].Enqueue(cell);
        }
        cells.Clear();
        cellIdentifiers.Clear();
        cellStarts.Clear();

        int count = delegateNumberOfCells != null ? delegateNumberOfCells(this) : 0;
        float start = 0f;
        for (int i = 0; i < count; i++)
        {
            float size = delegateSizeOfIndex != null ? delegateSizeOfIndex(this, i) : 0f;
            string identifier = Identifier(i);
            RectTransform cell = delegateTransformOfIndex(this, i);
            if (cell.parent != Content)
            {
                cell.SetParent(Content, false);
            }
            cell.gameObject.SetActive(true);
            cell.anchoredPosition = vertical ? new Vector2(cell.anchoredPosition.x, -start) : new Vector2(start, cell.anchoredPosition.y);
            cells.Add(cell);
            cellIdentifiers[cell] = identifier;
            cellStarts.Add(start);
            start += size;
        }
        // Cells left over from the last load and not reused are hidden.
        foreach (Queue<RectTransform> queue in reusableCells.Values)
        {
            foreach (RectTransform cell in queue)
            {
                if (cell != null)
                {
                    cell.gameObject.SetActive(false);
                }
            }
        }

        Vector2 contentSize = Content.sizeDelta;
        Content.sizeDelta = vertical ? new Vector2(contentSize.x, start) : new Vector2(start, contentSize.y);
        if (index == State.Top || index == State.TopWithAnimation)
        {
            StopMovement();
            Content.anchoredPosition = Vector2.zero;
        }
        else if (index >= 0 && index < cellStarts.Count)
        {
            StopMovement();
            Content.anchoredPosition = vertical ? new Vector2(0f, cellStarts[index]) : new Vector2(-cellStarts[index], 0f);
        }
        if (MoveCB != null)
        {
            MoveCB(Content);
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        if (MoveCB != null)
        {
            MoveCB(Content);
        }
    }
}
