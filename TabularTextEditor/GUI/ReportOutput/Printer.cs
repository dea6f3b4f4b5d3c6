/*
 * Prints every row of an IReportSource as a table, one or more pages per job. OnBeginPrint resets
 * the paging state and creates the fonts and string format. On the first OnPrintPage the column
 * widths are measured once and a scale factor is chosen that shrinks the table to the margin
 * width. Each page then draws the page header and footer unscaled and fills the body with rows,
 * starting from m_nCurRow, until the next row would not fit. m_nCurRow and m_nCurPage carry over
 * between pages of one job, and HasMorePages stays true while rows remain. OnEndPrint disposes the
 * fonts and format, which therefore exist only during a job.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;

using GalroRo.Products.TabularTextEditor.Reporting;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.GUI.ReportOutput
{
  public class Printer : PrintDocument
  {
    #region Member Data

    private IReportSource m_dsSource     = null;
    private string        m_strCompanyName  = string.Empty;
    private string        m_strDocumentName = string.Empty;
    /// <summary>
    /// Font names are read only in OnBeginPrint, so a change takes effect at the next print job.
    /// </summary>
    private string        m_strHeaderFontName = "Arial";
    private string        m_strBodyFontName   = "Arial";

    private StringFormat  m_sfOutput      = null;
    private Font          m_fontRow       = null;
    private Font          m_fontRowHeader = null;
    private Font          m_fontHeader    = null;
    /// <summary>
    /// Both values are in the same units as MarginBounds; header and footer bands are 25 high and
    /// sit 10 outside the margins.
    /// </summary>
    private int           m_nHeaderHeight = 25;
    private int           m_nHeaderMargin = 10;
    private int           m_nCurPage      = 0;
    /// <summary>
    /// Index of the next row to print; PrintPageBody advances it, and it carries over to the
    /// following page.
    /// </summary>
    private int           m_nCurRow       = 0;
    private int[]         m_anColWidths   = null;
    /// <summary>
    /// At most 1; below 1 only when the measured columns are wider than the page's margin width.
    /// </summary>
    private float         m_flScaling     = 1.0F;

    private string        m_strDateTime   = string.Empty;
    private string        m_strUserName   = string.Empty;

    #endregion

    #region Construction

    public Printer(IReportSource dsSource)
    {
      m_dsSource  = dsSource;
    }
    /// <summary>
    /// Margins are in hundredths of an inch, so 100 gives one inch on each side; the owner calls
    /// this before printing.
    /// </summary>
    public void ApplyStandardConfig()
    {
      // Landscape is better than portrait
      if (PrinterSettings.CanDuplex)
      {
        // Duplex is set only when the printer reports that it can print on both sides.
        PrinterSettings.Duplex = Duplex.Vertical;
      }

      DefaultPageSettings.Landscape = true;
      DefaultPageSettings.Color = false;
      DefaultPageSettings.Margins.Top     = 100;
      DefaultPageSettings.Margins.Bottom  = 100;
      DefaultPageSettings.Margins.Left    = 100;
      DefaultPageSettings.Margins.Right   = 100;
    }
    #endregion

    #region Properties

    public string CompanyName
    {
      get { return m_strCompanyName; }
      set { m_strCompanyName = value; }
    }

    public string HeaderFontName
    {
      get { return m_strHeaderFontName; }
      set { m_strHeaderFontName = value; }
    }
    
    public string BodyFontName
    {
      get { return m_strBodyFontName; }
      set { m_strBodyFontName = value; }
    }

    #endregion
    
    #region Public Methods

    #endregion

    #region Protected Methods

    /// <summary>
    /// Resetting here lets the same Printer instance run another job starting at page 1 and row 0.
    /// </summary>
    protected override void OnBeginPrint(PrintEventArgs ev)
    {
      m_nCurPage      = 1;
      m_nCurRow       = 0;
      m_anColWidths   = null;
      m_flScaling     = 1.0F;

      // Set the output string coordination to typographic so it stretches while scaling.
      m_sfOutput = new StringFormat(StringFormat.GenericTypographic);

      m_fontRow       = new Font(m_strBodyFontName, 9.0F);
      m_fontRowHeader = new Font(m_strBodyFontName, 9.0F, FontStyle.Bold);
      m_fontHeader    = new Font(m_strHeaderFontName, 12.0F, FontStyle.Bold);

      // Captured once per job, so every page shows the same title, date and user.
      m_strDocumentName = m_dsSource.Name;
      m_strDateTime     = DateTime.Now.ToLongDateString();
      m_strUserName     = Environment.UserName;
    }

    protected override void OnPrintPage(PrintPageEventArgs ev)
    {
      float flTopUsed       = 0.0F;
      float flBottomUsed    = 0.0F;

      // Measuring needs the printer's Graphics, which is first available here; later pages reuse
      // the widths.
      if (m_anColWidths == null)
      {
        float flTotalWidth    = 0.0F;
        // Make sure the column widths are measured
        m_anColWidths   = Utility.MeasureColumnWidths(ev.Graphics, m_fontRowHeader, m_fontRow, m_dsSource);
        foreach (int nColWidth in m_anColWidths)
        {
          flTotalWidth   += nColWidth;
        }
        if (flTotalWidth > ev.MarginBounds.Width)
        {
          // Make the table shrink so it fits on one page
          m_flScaling   = ev.MarginBounds.Width / flTotalWidth;
        }
      }

      // Header and footer are drawn before the ScaleTransform call, so they keep full size at the
      // margin width.
      flTopUsed += PrintPageHeader(ev);
      if (m_nCurPage == 1)
      {
        flTopUsed += PrintDocumentHeader(ev, flTopUsed);
      }

      flBottomUsed += PrintPageFooter(ev);

      // Set the scale to account for larged tables.
      ev.Graphics.ScaleTransform(m_flScaling, m_flScaling);
      ev.HasMorePages = PrintPageBody(ev, flTopUsed, flBottomUsed);
      // Incremented after the page, so the footer just drawn showed this page's number.
      m_nCurPage++;
    }

    protected override void OnEndPrint(PrintEventArgs ev)
    {
      m_nCurPage      = 0;
      m_nCurRow       = 0;
      m_anColWidths   = null;
      m_flScaling     = 1.0F;

      m_sfOutput.Dispose();
      m_sfOutput = null;

      m_fontRow.Dispose();
      m_fontRow= null;

      m_fontRowHeader.Dispose();
      m_fontRowHeader = null;

      m_fontHeader.Dispose();
      m_fontHeader = null;
    }

    #endregion
  
    #region Private Methods

    /// <summary>
    /// Returns how much of the space below the margin top the body must leave free.
    /// </summary>
    private float PrintPageHeader(PrintPageEventArgs ev)
    {
      RectangleF    rcHeader;
      StringFormat  sfHeader;

      rcHeader      = new RectangleF();
      sfHeader      = new StringFormat();

      rcHeader.X      = ev.MarginBounds.Left - m_nHeaderMargin;
      // Example: with MarginBounds.Top at 100, the band runs from 65 to 90, entirely above the
      // margin.
      rcHeader.Y      = ev.MarginBounds.Top - m_nHeaderHeight - m_nHeaderMargin;
      rcHeader.Height = m_nHeaderHeight;
      rcHeader.Width  = ev.MarginBounds.Width + (2 * m_nHeaderMargin);

      DrawBeveledRect(ev.Graphics, rcHeader, 2, true);

      rcHeader.Inflate(-4, -2);

      // Left side of header
      sfHeader.Alignment      = StringAlignment.Near;
      sfHeader.LineAlignment  = StringAlignment.Center;
      ev.Graphics.DrawString(m_strDocumentName, m_fontHeader, Brushes.Black, rcHeader, sfHeader);

      // Right side of the header
      sfHeader.Alignment      = StringAlignment.Far;
      sfHeader.LineAlignment  = StringAlignment.Center;
      ev.Graphics.DrawString(m_strUserName, m_fontHeader, Brushes.Black, rcHeader, sfHeader);
      
      // 25 minus 10 gives 15, which OnPrintPage adds to flTopUsed.
      return m_nHeaderHeight - m_nHeaderMargin;
    }
    private float PrintDocumentHeader(PrintPageEventArgs ev, float flTopUsed)
    {
      return 0.0F;
    }
    private bool PrintPageBody(PrintPageEventArgs ev, float flTopUsed, float flBottomUsed)
    {
      RectangleF    rcBody;
      RectangleF    rcCell;
      Column        sdHeader;
      float         flRowHeight;
      int           iColumn;

      rcBody        = new RectangleF();
      rcCell        = new RectangleF();
      // Setup the page body rectangle
      rcBody.X      = ev.MarginBounds.Left / m_flScaling;
      rcBody.Y      = (ev.MarginBounds.Top + flTopUsed) / m_flScaling;
      rcBody.Height = (ev.MarginBounds.Height - (flTopUsed + flBottomUsed)) / m_flScaling;
      rcBody.Width  = ev.MarginBounds.Width / m_flScaling;
      
      flRowHeight       = m_fontRow.GetHeight(ev.Graphics);

      // Setup the top row header. Set the bottom of header to the header row height + top
      // Show the row header
      rcCell.X          = rcBody.Left;
      rcCell.Y          = rcBody.Top;
      // The column header row is the font's line height plus 2.
      rcCell.Height     = flRowHeight + 2;

      m_sfOutput.LineAlignment = StringAlignment.Center;
      for (iColumn= 0; iColumn < m_dsSource.Columns.Count; iColumn++)
      {
        sdHeader          = m_dsSource.Columns[iColumn];
        m_sfOutput.Alignment  = GetPrintAlignment(sdHeader);
        // Widths stay in unscaled units; the transform shrinks them together with the text.
        rcCell.Width      = m_anColWidths[iColumn];

        DrawBeveledRect(ev.Graphics, rcCell, 2, true);

        // The 2-unit inset pads the header text; restoring the width keeps the X advance at the
        // full column width.
        rcCell.Inflate(-2, 0);

        ev.Graphics.DrawString(sdHeader.Name, m_fontRowHeader, Brushes.Black, rcCell, m_sfOutput);

        rcCell.Inflate(2, 0);
        rcCell.X         += rcCell.Width;
      }

      rcCell.Y         += rcCell.Height;
      rcCell.Height     = flRowHeight;

      m_sfOutput.LineAlignment = StringAlignment.Near;

      // Remembers the page's first row, so the fit check below can tell whether a row is the first
      // one on this page.
      int nPageFirstRow = m_nCurRow;
      while (m_nCurRow < m_dsSource.Rows.Count)
      {
        rcCell.X      = rcBody.Left;
        // Each row is as tall as its tallest wrapped cell, as computed by GetRowHeight.
        rcCell.Height = GetRowHeight(ev.Graphics, m_nCurRow);

        // A row that does not fit waits for the next page. A single row taller than the body is
        // drawn first on its page anyway, even though it overruns the body.
        if (rcCell.Y + rcCell.Height > rcBody.Bottom && m_nCurRow > nPageFirstRow)
        {
          break;
        }

        for (iColumn= 0; iColumn < m_dsSource.Columns.Count; iColumn++)
        {
          sdHeader          = m_dsSource.Columns[iColumn];
          m_sfOutput.Alignment  = GetPrintAlignment(sdHeader);
          rcCell.Width      = m_anColWidths[iColumn];

          ev.Graphics.DrawRectangle(Pens.DarkGray, rcCell.X, rcCell.Y, rcCell.Width, rcCell.Height);
          ev.Graphics.DrawString(m_dsSource.GetFormatedValue(m_nCurRow, sdHeader), m_fontRow, Brushes.Black, rcCell, m_sfOutput);

          rcCell.X   += rcCell.Width;
        }

        rcCell.Y   += rcCell.Height;
        m_nCurRow++;
      }
      // Draw the outline of the rectangle.
      ev.Graphics.DrawRectangle(Pens.Black, rcBody.X, rcBody.Y, rcBody.Width, rcBody.Height);

      // True while rows remain; OnPrintPage passes this on as HasMorePages.
      return m_nCurRow < m_dsSource.Rows.Count;
    }

    private float PrintDocumentFooter(PrintPageEventArgs ev, float flBottomUsed)
    {
      return 0.0F;
    }
    private float PrintPageFooter(PrintPageEventArgs ev)
    {
      RectangleF    rcFooter;
      String        strPage;
      StringFormat  sfFooter;

      rcFooter      = new RectangleF();
      sfFooter      = new StringFormat();

      rcFooter.X      = ev.MarginBounds.Left - m_nHeaderMargin;
      // The footer band starts 10 below the margin bottom and is 25 high.
      rcFooter.Y      = ev.MarginBounds.Bottom + m_nHeaderMargin;
      rcFooter.Height = m_nHeaderHeight;
      rcFooter.Width  = ev.MarginBounds.Width + (2 * m_nHeaderMargin);

      DrawBeveledRect(ev.Graphics, rcFooter, 2, true);

      rcFooter.Inflate(-4, -2);

      strPage = string.Format("Page - {0}", m_nCurPage); 

      sfFooter.Alignment      = StringAlignment.Center;
      sfFooter.LineAlignment  = StringAlignment.Center;
      // Page number, date and company name share one rectangle and differ only in horizontal
      // alignment.
      ev.Graphics.DrawString(strPage, m_fontHeader, Brushes.Black, rcFooter, sfFooter);

      // Left side of footer
      sfFooter.Alignment      = StringAlignment.Near;
      sfFooter.LineAlignment  = StringAlignment.Center;
      ev.Graphics.DrawString(m_strDateTime, m_fontHeader, Brushes.Black, rcFooter, sfFooter);

      // Right side of the footer
      sfFooter.Alignment      = StringAlignment.Far;
      sfFooter.LineAlignment  = StringAlignment.Center;
      ev.Graphics.DrawString(m_strCompanyName, m_fontHeader, Brushes.Black, rcFooter, sfFooter);
      
      // Returns 15, which PrintPageBody subtracts from the body height.
      return m_nHeaderHeight - m_nHeaderMargin;
    }

    /// <summary>
    /// Measures each cell's formatted value wrapped at its column width, adds a quarter of the
    /// font's integer Height, and keeps the largest. Example: cells measuring 14.8 and 29.6
    /// truncate to 14 and 29; a font Height of 15 adds 3 to each, giving 17 and 32, so the result
    /// is 32. With no columns the result is 0.
    /// </summary>
    private float GetRowHeight(Graphics grDraw, int nRow)
    {
      int iRowHeight          = 0;
      int iCellHeight;
      int iColumn;
      Column sdColumn;

      for (iColumn= 0; iColumn < m_dsSource.Columns.Count; iColumn++)
      {
        sdColumn              = m_dsSource.Columns[iColumn];

        // Also leaves m_sfOutput's alignment set to the last column's alignment, so callers set it
        // again before drawing.
        m_sfOutput.Alignment  = GetPrintAlignment(sdColumn);

        iCellHeight           = (int)grDraw.MeasureString(m_dsSource.GetFormatedValue(nRow, sdColumn), m_fontRow, m_anColWidths[iColumn], m_sfOutput).Height;
        iCellHeight          += m_fontRow.Height / 4;

        if (iCellHeight > 0 && iCellHeight > iRowHeight)
        {
          iRowHeight          = iCellHeight;
        }
      }

      return iRowHeight;
    }
    /// <summary>
    /// Draws a raised box: a white band along the top and left edges, a gray band along the bottom
    /// and right edges, both nBevel wide, a light gray inner fill, and an optional black outline.
    /// </summary>
    private void DrawBeveledRect(Graphics grDraw, RectangleF rcBeveled, int nBevel, bool bOutline)
    {
      PointF[]      apHighlight   = { new PointF(), new PointF(), new PointF(), new PointF(), new PointF(), new PointF() };
      PointF[]      apShadow      = { new PointF(), new PointF(), new PointF(), new PointF(), new PointF(), new PointF() };
      RectangleF    rcInnerFillR  = new RectangleF();

      apHighlight[0].X    = rcBeveled.Left;
      apHighlight[0].Y    = rcBeveled.Bottom;

      apHighlight[1].X    = rcBeveled.Left;
      apHighlight[1].Y    = rcBeveled.Top;

      apHighlight[2].X    = rcBeveled.Right;
      apHighlight[2].Y    = rcBeveled.Top;

      apHighlight[3].X    = rcBeveled.Right - nBevel;
      apHighlight[3].Y    = rcBeveled.Top + nBevel;

      apHighlight[4].X    = rcBeveled.Left + nBevel;
      apHighlight[4].Y    = rcBeveled.Top + nBevel;

      apHighlight[5].X    = rcBeveled.Left + nBevel;
      apHighlight[5].Y    = rcBeveled.Bottom - nBevel;

      grDraw.FillPolygon(new SolidBrush(Color.FromArgb(255, 255, 255)), apHighlight);

      apShadow[0].X       = rcBeveled.Right;
      apShadow[0].Y       = rcBeveled.Top;

      apShadow[1].X       = rcBeveled.Right;
      apShadow[1].Y       = rcBeveled.Bottom;

      apShadow[2].X       = rcBeveled.Left;
      apShadow[2].Y       = rcBeveled.Bottom;

      apShadow[3].X       = rcBeveled.Left + nBevel;
      apShadow[3].Y       = rcBeveled.Bottom - nBevel;

      apShadow[4].X       = rcBeveled.Right - nBevel;
      apShadow[4].Y       = rcBeveled.Bottom - nBevel;

      apShadow[5].X       = rcBeveled.Right - nBevel;
      apShadow[5].Y       = rcBeveled.Top + nBevel;

      grDraw.FillPolygon(new SolidBrush(Color.FromArgb(128, 128, 128)), apShadow);

      rcInnerFillR.X      = rcBeveled.Left + nBevel;
      rcInnerFillR.Y      = rcBeveled.Top + nBevel;
      rcInnerFillR.Width  = rcBeveled.Width - (2 * nBevel);
      rcInnerFillR.Height = rcBeveled.Height - (2 * nBevel);

      grDraw.FillRectangle(new SolidBrush(Color.FromArgb(192, 192, 192)), rcInnerFillR);

      if (bOutline)
      {
        grDraw.DrawRectangle(Pens.Black, rcBeveled.X, rcBeveled.Y, rcBeveled.Width, rcBeveled.Height);
      }
    }
    /// <summary>
    /// Left, and any alignment not listed, maps to Near.
    /// </summary>
    private StringAlignment GetPrintAlignment(Column rcDetails)
    {
      switch (rcDetails.Alignment)
      {
      case Column.HAlignment.Right:     return StringAlignment.Far;
      case Column.HAlignment.Center:    return StringAlignment.Center;
      default:                          return StringAlignment.Near;
      }
    }

    #endregion
  }
}
