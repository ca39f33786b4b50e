/*
 * Draws a flat progress bar with a sunken one-pixel border, filled from the left in proportion to
 * position over maximum. All drawing goes through Render: OnPaint passes it the paint Graphics,
 * while Increment and Reset take a Graphics from the window handle and redraw at once instead of
 * waiting for a paint message. The handle must therefore exist before those methods are called.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DORLELIO.CT.WELRADOR.Definition;

namespace DORLELIO.CT.WELRADOR.Controls
   {
   /// <summary>
   /// Summary description for SolidProgressBar.
   /// </summary>
   public class SolidProgressBar : System.Windows.Forms.UserControl
      {
      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.Container components = null;

      /// <summary>
      /// Fill colour for the bar, read by Render on every draw.
      /// </summary>
      private Color color = Color.Blue;
      private Color backColor = SystemColors.Control;
      private Brush brush;
      private Pen blackPen = new Pen(Color.Black, 1);
      private Pen whitePen = new Pen(Color.White, 1);
      /// <summary>
      /// Kept at 1 or more by the Maximum setter, so the division in Render never divides by zero.
      /// </summary>
      private int maximum = 100;
      private int position = 0;

      /// <summary>
      /// Setting this invalidates the control, so the bar is drawn in the new colour on the next
      /// paint.
      /// </summary>
      public Color BarColor
         {
         get { return color; }
         set
            {
            color = value;
            Invalidate();
            }
         }

      public int Maximum
         {
         get { return maximum; }
         set {
            if (value < 1) {
               maximum = 1;
               }
            else {
               maximum = value;
               }
            // The clamp compares against value rather than the stored maximum, so a value below 1
            // sets position to that value while maximum becomes 1.
            if (position > value) position = value;
            Invalidate();
            }
         }

      public SolidProgressBar()
         {
         this.brush = new SolidBrush(this.color);
         InitializeComponent();

         // User painting with double buffering lets OnPaint draw the whole control without
         // flicker.
         this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
         this.SetStyle(ControlStyles.DoubleBuffer, true);
         this.SetStyle(ControlStyles.UserPaint, true);
         }

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
         {
         if (disposing)
            {
            if (components != null)
               {
               components.Dispose();
               }
            }
         base.Dispose(disposing);
         }

      #region Component Designer generated code
		
      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
         {
         // 
         // ProgressBar
         // 
         this.Name = "SolidProgressBar";
         this.Size = new System.Drawing.Size(864, 80);
         }
      #endregion
      #region private void OnPaint(PaintEventArgs pea)
      protected override void OnPaint(PaintEventArgs pea)
         {
         Render(pea.Graphics);
         }
      #endregion
      #region public void Increment()
      public void Increment()
         {
         // Stops silently at maximum, so extra calls leave the bar full.
         if ((position + 1) > maximum) return;
         position += 1;
         // Drawing straight to the window shows the change immediately, without an Invalidate and
         // a later paint.
         using (Graphics graph = Graphics.FromHwnd(Handle))
            Render(graph);
         }
      #endregion
      #region public void Increment(int v)
      public void Increment(int v)
         {
         // A step past maximum is capped there, e.g. position 95 plus 10 with maximum 100 gives
         // 100.
         if ((position + v) > maximum)
            {
            position = maximum;
            }
         else
            {
            position += v;
            }
         using (Graphics graph = Graphics.FromHwnd(Handle))
            Render(graph);
         }
      #endregion
      #region public void Reset()
      public void Reset()
         {
         position = 0;
         using (Graphics graph = Graphics.FromHwnd(Handle))
            Render(graph);
         }
      #endregion
      #region private void Render(Graphics gx)
      private void Render(Graphics gx)
         {
         // Two pixels are left for the borders. For example, Width 102, position 2 and maximum 3
         // give 100 * 0.667 + 0.5 = 67.2, so the bar is 67 pixels wide.
         double width = Convert.ToDouble(this.Width - 2);
         double progress = Convert.ToDouble(position) / Convert.ToDouble(maximum);
         int barWidth = (int)((width * progress) + 0.5);

         brush = new SolidBrush(color);

         // Black top and left edges with white bottom and right edges make the bar look sunken.
         gx.DrawLine(blackPen, 0, 0, 0, this.Height - 1);            // Top and left borders
         gx.DrawLine(blackPen, 0, 0, this.Width - 1, 0);            
         gx.DrawLine(whitePen, this.Width - 1, 0, this.Width - 1, this.Height - 1);   // Bottom and right borders
         gx.DrawLine(whitePen, 0, this.Height - 1, this.Width - 1, this.Height - 1);   
         gx.FillRectangle(brush, 1, 1, barWidth, this.Height - 2);  // Draw progress bar
         }
      #endregion
      #region public void Help()
      public void Help()
         {
         }
      #endregion
      #region public void About()
      public void About()
         {
         Console.WriteLine("Author: Jane Example");
         Console.WriteLine("Date: ");
         Console.WriteLine("Owner: Contoso Imaging - WELRADOR");
         }
      #endregion
      }
   }
