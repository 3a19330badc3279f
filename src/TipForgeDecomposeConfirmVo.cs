using System;
using System.Collections.Generic;

/// <summary>
/// What the decompose confirmation lists, and what runs on confirming.
/// </summary>
public class TipForgeDecomposeConfirmVo
{
    public List<CommonCellData> data;
    public Action OnConfirm;
}
