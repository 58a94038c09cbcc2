/*
 * Moves the selection around a page grid in response to arrow keys, wrapping at the edges. Cell
 * indices run row × TheoreticalMaximumColumns + column, so each row takes a fixed stride of
 * indices, and only the first noPageCols of each stride are used. SelectCell starts from
 * KMDCreate.TargetCell or the active page's selection and asks GetNewCellIndex for the
 * neighbouring cell. When the selection is an input area or mega cell, it steps off that span's
 * edge instead. The target then becomes a one-cell RangeSelection, or the input area covering it
 * is selected, and the page and KMDCreate.LastClickedPF are refreshed.
 */
using System;
using System.Windows.Forms;

using AltaNex.NET.DataStructure;

namespace AltaNex.NET {
   public sealed class CellSelector {
      private static Cell _prevCell = null;
      /// <summary>
      /// At or above this many cells, lastCellOfGrid stays 255 instead of being derived from rows
      /// and columns.
      /// </summary>
      private const int C_MAX_CELLS = 256;

      /// <summary>
      /// Any key other than the four arrows returns 0. The examples below assume a stride of 10 on
      /// a page of 3 rows and 4 columns.
      /// </summary>
      public static int GetNewCellIndex(Keys keyPressed, int oldCellIndex, int noPageRows, int noPageCols)
      {
         int newCellIndex = 0;
         int noGridCells = noPageRows * noPageCols;
         int lastCellOfGrid = 255;
         int TheoreticalMaximumColumns = DataStructure.Common.TheoreticalMaximumColumns;
         int rowsStartIndex;

         if (noGridCells < C_MAX_CELLS) {
            int noPageRows2 = noPageRows - 1;
            // Index of the bottom-right used cell: 2×10 + 4 − 1 = 23.
            lastCellOfGrid = (noPageRows2 * TheoreticalMaximumColumns) + noPageCols - 1;
         }
         rowsStartIndex = lastCellOfGrid - noPageCols; //if the oldIndex is here we are in the last selectable (partial) row
         switch (keyPressed) {
            case Keys.Left: {
                  //if the old index represents the start of a row
                  if (oldCellIndex % TheoreticalMaximumColumns == 0) {
                     if (oldCellIndex > 0) {
                        // At a row start, go to the previous row's last used column, e.g. 10 → 3.
                        newCellIndex = oldCellIndex - TheoreticalMaximumColumns + (noPageCols - 1);
                     }
                     else if (oldCellIndex <= 0) {
                        // Index 0 wraps to the bottom-right cell, 23.
                        newCellIndex = lastCellOfGrid;
                     }
                  }
                  else {
                     newCellIndex = oldCellIndex - 1; //it's getting selected the cell to the left
                  }
               }
               break;
            case Keys.Right: {
                  int nextCellIndex = oldCellIndex + 1;

                  //is the right key pressed enough times to go to the next row
                  if (nextCellIndex % TheoreticalMaximumColumns == noPageCols) {
                     // The step reached an unused column, so go to column 0 of the next row: 3 → 3
                     // + 10 − 3 = 10. From 23 the result is 30, which exceeds 23, so it wraps to
                     // 0.
                     newCellIndex = oldCellIndex + TheoreticalMaximumColumns - (noPageCols - 1);

                     if (newCellIndex > lastCellOfGrid) {
                        newCellIndex = 0;
                     }
                  }
                  else {
                     newCellIndex = nextCellIndex; //	it's getting selected the cell to the right
                  }
               }
               break;
            case Keys.Up: {
                  if (oldCellIndex < noPageCols) {//the old cell index is in the first row
                     int valueToSubstract = noPageCols - oldCellIndex;

                     // Wrap to the same column in the last row: from 2, 23 − 2 + 1 = 22.
                     newCellIndex = lastCellOfGrid - valueToSubstract + 1;
                  }
                  else {
                     newCellIndex = oldCellIndex - TheoreticalMaximumColumns;
                  }
               }
               break;
            case Keys.Down: {
                  if (oldCellIndex > rowsStartIndex && oldCellIndex <= lastCellOfGrid) //the old index is in the last row so we select the first one
                  {
                     // Same column in the first row: rowsStartIndex is 19, so 21 → 21 − 19 − 1 =
                     // 1.
                     newCellIndex = oldCellIndex - rowsStartIndex - 1;
                  }
                  else {
                     newCellIndex = oldCellIndex + TheoreticalMaximumColumns;
                  }
               }
               break;
         }

         return newCellIndex;
      }

      /// <summary>
      /// Returns the newly selected cell, or null when pageIndex is out of range, no current cell
      /// is found or keyPressed is null. Reads and updates KMDCreate.TargetCell.
      /// </summary>
      public Cell SelectCell(int factor, Keys? keyPressed, Int32 pageIndex, Object SelectedObject, Document doc) {
         Cell ret = null;

         if (doc.Pages.Count > pageIndex) {
            // Fallback selection of cell (0,0). The page gets it when no current cell is found or
            // keyPressed is null.
            RangeSelection newSelection = CellSelector.CreateSelection(doc.Pages[pageIndex], 0, 0, 1, 1);
            int newCellIndex = 0;
            Cell oldSelectedCell = KMDCreate.TargetCell;
            bool inputAreaFound = false;

            // Without a tracked target cell, fall back to the active page's selection; any other
            // selection type leaves no starting cell.
            if (oldSelectedCell == null) {
               ISelectable sel = KMDCreate.GetActivePage().Selection;

               if (sel != null) {
                  Type t = sel.GetType();
                  if (t == typeof(InputArea)) oldSelectedCell = ((InputArea)sel).ToCell();
                  if (t == typeof(Cell)) oldSelectedCell = (Cell)sel;
                  else if (t == typeof(RangeSelection)) oldSelectedCell = ((RangeSelection)sel).FirstCell;
               }
            }

            if (oldSelectedCell != null) {
               Cell newSelectedCell;

               // The old cell is deselected before the move, whatever the outcome.
               oldSelectedCell.Selected = false;
               int oldCellIndex = oldSelectedCell.CellIndex;
               int noPageRows = doc.Pages[pageIndex].Rows;
               int noPageCols = doc.Pages[pageIndex].Columns;

               if (keyPressed != null) {
                  Keys keyParm = (Keys)keyPressed;
                  newCellIndex = CellSelector.GetNewCellIndex(keyParm, oldCellIndex, noPageRows, noPageCols);
                  newSelectedCell = doc.Pages[pageIndex].GetCellAt(newCellIndex);

                  // For an input area or mega cell selection, the index step is replaced by a step
                  // off the span's edge, so the move leaves the whole span.
                  if (doc.Pages[pageIndex].Selection != null &&
                     (doc.Pages[pageIndex].Selection.GetType() == typeof(InputArea)
                      || (doc.Pages[pageIndex].Selection.GetType() == typeof(Cell) && ((Cell)doc.Pages[pageIndex].Selection).IsMegaCell()))) {
                     int selCol = 0; int selColSpan = 0;
                     int selRow = 0; int selRowSpan = 0;
                     int newCol;
                     int newRow;

                     if (doc.Pages[pageIndex].Selection.GetType() == typeof(InputArea)) {
                        InputArea checkArea = (InputArea)doc.Pages[pageIndex].Selection;
                        selCol = checkArea.Column; selColSpan = checkArea.ColumnSpan;
                        selRow = checkArea.Row; selRowSpan = checkArea.RowSpan;
                     }
                     else {
                        Cell checkArea = (Cell)doc.Pages[pageIndex].Selection;
                        selCol = checkArea.Column; selColSpan = checkArea.NumberOfColumns;
                        selRow = checkArea.Row; selRowSpan = checkArea.NumberOfRows;
                     }
                     newCol = oldSelectedCell.Column;
                     newRow = oldSelectedCell.Row;
                     // A pending RefCell supplies the row and column kept on the axis that does
                     // not move, and is consumed here.
                     if (KMDCreate.RefCell != null) {
                        newCol = KMDCreate.RefCell.Column;
                        newRow = KMDCreate.RefCell.Row;
                        KMDCreate.RefCell = null;
                     }

                     // E.g. a span at column 2 with a span of 3 moves Right to column 5 and Left
                     // to column 1.
                     switch (keyPressed.Value) {
                        case Keys.Left: newCol = selCol - 1; break;
                        case Keys.Right: newCol = selCol + selColSpan; break;
                        case Keys.Up: newRow = selRow - 1; break;
                        case Keys.Down: newRow = selRow + selRowSpan; break;
                     }

                     // Row −1 wraps to the last row and row noPageRows wraps to 0; columns wrap
                     // the same way.
                     if (newRow < 0) newRow = noPageRows - 1;
                     else if (newRow >= noPageRows) newRow = 0;
                     if (newCol < 0) newCol = noPageCols - 1;
                     else if (newCol >= noPageCols) newCol = 0;

                     newSelectedCell = doc.Pages[pageIndex].GetCellAt(newCol, newRow);
                  }
                  ret = newSelectedCell;
                  if (!newSelectedCell._underInputArea) {
                     newSelection = CellSelector.CreateSelection(doc.Pages[pageIndex], newSelectedCell.Column, newSelectedCell.Row, 1, 1);

                     // MakeSelection is only called when not running on PC.
                     if(!KMDCreate.AppFrm._runningOnPC) doc.Pages[pageIndex].MakeSelection(newSelectedCell, newSelectedCell.Column, newSelectedCell.Row, 1, 1);
                     newSelectedCell._hasChanged = true;
                     KMDCreate.TargetCell = newSelectedCell;
                  }
                  else {
                     // The cell lies under an input area: the area whose GUID matches becomes the
                     // page selection instead of the cell.
                     foreach (InputArea currInputArea in doc.Pages[pageIndex].InputAreas) {
                        if (currInputArea.strGUID == newSelectedCell._inputAreaGUID) {
                           Cell masterCell = doc.Pages[pageIndex].findMasterCell(currInputArea.Column, currInputArea.Row);

                           currInputArea.Selected = true;
                           newSelectedCell._hasChanged = true;
                           newSelectedCell._selected = false;
                           KMDCreate.TargetCell = newSelectedCell;
                           CellSelector._prevCell = newSelectedCell;

                           doc.Pages[pageIndex].Selection = currInputArea;
                           inputAreaFound = true;

                           break;
                        }
                     }

                     // If no GUID matches, the page selection ends up null.
                     newSelection = null;
                  }

                  if (!KMDCreate.AppFrm._runningOnPC) KMDCreate.AppFrm.setSubject(doc.Pages[pageIndex], newSelectedCell.CellIndex);
               }
            }
            // Skipped once an input area was selected, so that selection is not overwritten.
            if (!inputAreaFound) {
               doc.Pages[pageIndex].Selection = newSelection;
            }
            doc.Pages[pageIndex].Refresh(string.Empty, null);

            KMDCreate.LastClickedPF.Refresh();
         }
         return ret;
      }

      /// <summary>
      /// Returns a RangeSelection not yet attached to the page; callers decide whether to assign it
      /// as the page selection.
      /// </summary>
      public static RangeSelection CreateSelection(Page parentPage, int col, int row, int colSpan, int rowSpan) {
         RangeSelection range = new RangeSelection(parentPage) { Dimensions = new AreaDimensions() { Column = col, Row = row, ColumnSpan = colSpan, RowSpan = rowSpan } };

         return range;
      }
   }
}
