/*
 * A panel that serves as one page of a multi-page control. It holds a title, an attached control,
 * an image list with an index, an icon and a selection flag. It raises PropertyChanged with the
 * old value whenever one of those setters sees a real change. Constructors fill the fields
 * directly, so no event fires while a page is built. It paints itself as a filled box with a
 * two-pixel bevel, using three colours whose setters force a repaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace DORLELIO.CT.WELRADOR.Controls
{
	[
	DefaultEvent("PropertyChanged"),
	DefaultProperty("Title"),
	ToolboxItem(false)
	]
	public class WorkflowPage : Panel
	{
		
		// WorkflowPage properties.
		public enum Property
		{
			Title,
			Control,
			ImageIndex,
			ImageList,
			Icon,
			Selected
		}

		/// <summary>
		/// Handlers get the page, which property changed and its previous value; the new value is
		/// read back from the page itself.
		/// </summary>
		public delegate void PropChangeHandler(WorkflowPage page, Property prop, object oldValue);

		/// <summary>
		/// Raised only from OnPropertyChanged, which the six change-checking setters call.
		/// </summary>
		public event PropChangeHandler PropertyChanged;

		protected string  _title;
		protected Control _control;

		protected int       _imageIndex;
		protected ImageList _imageList;
		protected Icon	    _icon;

		protected bool 	 _selected;
		protected Control _startFocus;

		[
		DefaultValue("Page"),
		Localizable(true)
		]
		public string Title
		{
			get { return _title; }
			set
			{
				// String != compares contents, so assigning an equal string raises no event.
				if (_title != value)
				{
					string oldValue = _title;
					_title = value;
					OnPropertyChanged(Property.Title, oldValue);
				}
			}
		}

		[DefaultValue(null)]
		public Control Control
		{
			get { return _control; }
			set
			{
				// Control does not overload !=, so this compares references: only assigning a
				// different instance, or null, raises the event.
				if (_control != value)
				{
					Control oldValue = _control;
					_control = value;
					OnPropertyChanged(Property.Control, oldValue);
				}
			}
		}

		[DefaultValue(-1)]
		public int ImageIndex
		{
			get { return _imageIndex; }
			set
			{
				if (_imageIndex != value)
				{
					int oldValue = _imageIndex;
					_imageIndex = value;
					OnPropertyChanged(Property.ImageIndex, oldValue);
				}
			}
		}

		[DefaultValue(null)]
		public ImageList ImageList
		{
			get { return _imageList; }
			set
			{
				if (_imageList != value)
				{
					ImageList oldValue = _imageList;
					_imageList = value;
					OnPropertyChanged(Property.ImageList, oldValue);
				}
			}
		}

		[DefaultValue(null)]
		public Icon Icon
		{
			get { return _icon; }
			set
			{
				if (_icon != value)
				{
					Icon oldValue = _icon;
					_icon = value;
					OnPropertyChanged(Property.Icon, oldValue);
				}
			}
		}

		[DefaultValue(true)]
		public bool Selected
		{
			get { return _selected; }
			set
			{
				if (_selected != value)
				{
					bool oldValue = _selected;
					_selected = value;
					OnPropertyChanged(Property.Selected, oldValue);
				}
			}
		}

		[DefaultValue(null)]
		public Control StartFocus
		{
			get { return _startFocus; }
			// Unlike the other properties, this setter raises nothing, and the Property enum has
			// no member for it.
			set { _startFocus = value; }
		}

		/// <summary>
		/// Public and virtual, so a subclass can react to every change by overriding; the event is
		/// raised only when at least one handler is attached.
		/// </summary>
		public virtual void OnPropertyChanged(Property prop, object oldValue)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, prop, oldValue);
		}

		protected bool _shown;
		internal bool Shown
		{
			get { return _shown; }
			set { _shown = value; }
		}


		#region Custom constructors
		/// <summary>
		/// Each constructor sets the same three styles before filling fields: UserPaint and
		/// AllPaintingInWmPaint keep all drawing in OnPaint, and DoubleBuffer renders it off-screen
		/// first.
		/// </summary>
		public WorkflowPage()
		{
			// Avoid flicker while painting
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			this.SetStyle(ControlStyles.DoubleBuffer, true);

			this.SetStyle(ControlStyles.UserPaint, true);

			InternalConstruct("Page", null, null, -1, null);
		}

		public WorkflowPage(string title)
		{
			// Avoid flicker while painting
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			this.SetStyle(ControlStyles.DoubleBuffer, true);

			this.SetStyle(ControlStyles.UserPaint, true);
			InternalConstruct(title, null, null, -1, null);
		}

		public WorkflowPage(string title, Control control)
		{
			// Avoid flicker while painting
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			this.SetStyle(ControlStyles.DoubleBuffer, true);

			this.SetStyle(ControlStyles.UserPaint, true);
			InternalConstruct(title, control, null, -1, null);
		}

		public WorkflowPage(string title, Control control, int imageIndex)
		{
			// Avoid flicker while painting
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			this.SetStyle(ControlStyles.DoubleBuffer, true);

			this.SetStyle(ControlStyles.UserPaint, true);
			InternalConstruct(title, control, null, imageIndex, null);
		}

		public WorkflowPage(string title, Control control, ImageList imageList, int imageIndex)
		{
			// Avoid flicker while painting
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			this.SetStyle(ControlStyles.DoubleBuffer, true);

			this.SetStyle(ControlStyles.UserPaint, true);
			InternalConstruct(title, control, imageList, imageIndex, null);
		}

		public WorkflowPage(string title, Control control, Icon icon)
		{
			// Avoid flicker while painting
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			this.SetStyle(ControlStyles.DoubleBuffer, true);

			this.SetStyle(ControlStyles.UserPaint, true);
			InternalConstruct(title, control, null, -1, icon);
		}

		/// <summary>
		/// Writes fields without going through the setters, so construction raises no
		/// PropertyChanged; every page starts unselected with no start-focus control.
		/// </summary>
		protected void InternalConstruct(string title, Control control, ImageList imageList,
		                                 int imageIndex, Icon icon)
		{
			_title      = title;
			_control    = control;
			_imageIndex = imageIndex;
			_imageList  = imageList;
			_icon       = icon;
			_selected   = false;
			_startFocus = null;
		}
		#endregion

		private void InitializeComponent()
		{
			this.BackColor = System.Drawing.Color.FromArgb(248, 210, 144);
			this.Name = "TabPanel";
			this.Size = new System.Drawing.Size(232, 732);
		}

		/// <summary>
		/// Default fill and edge colours are shades of gray; each setter below calls Invalidate so
		/// a change shows on the next paint.
		/// </summary>
		protected Color _lightEdge = Color.FromArgb(231, 231, 231);
		protected Color _darkEdge = Color.FromArgb(111, 111, 111);
		protected Color _boxColor = Color.FromArgb(212, 212, 212);
		public Color LightEdge
		{
			get{return  _lightEdge;}
			set
			{
				_lightEdge= value;
				this.Invalidate ();
			}
		}

		public Color DarkEdge
		{
			get{return  _darkEdge;}
			set
			{
				_darkEdge= value;
				this.Invalidate ();
			}
		}
		public Color BoxColor
		{
			get{return  _boxColor;}
			set
			{
				_boxColor= value;
				this.Invalidate ();
			}
		}

		/// <summary>
		/// Fills in _boxColor, then draws two light lines along the top and left and two dark lines
		/// along the bottom and right. For 0,0,100,50: x2=99 and y2=49, so light rows 0-1 and
		/// columns 0-1, and dark rows 48-49 and columns 98-99. The dark lines are drawn last and
		/// start one or two pixels in, so the corners step diagonally.
		/// </summary>
		protected void DrawBox(Graphics gx, int x, int y, int width, int height)
		{
			// Below 4 pixels the two-pixel edges on opposite sides would overlap, so nothing is
			// drawn.
			if (width < 4 || height < 4)
				return;
			gx.FillRectangle(new SolidBrush (_boxColor), x, y, width, height);
			System.Drawing.Pen light = new Pen (new SolidBrush(_lightEdge), 1.0f);
			System.Drawing.Pen dark = new Pen (new SolidBrush(_darkEdge), 1.0f);

			int  x2 = x + width - 1;
			int  y2 = y + height - 1;
			gx.DrawLine(light, x, y, x2, y);
			gx.DrawLine(light, x, y + 1, x2, y + 1);
			gx.DrawLine(light, x, y, x, y2);
			gx.DrawLine(light, x + 1, y, x + 1, y2);
			gx.DrawLine(dark, x+1, y2 - 1, x2, y2 - 1);
			gx.DrawLine(dark, x, y2, x2, y2);
			gx.DrawLine(dark, x2 - 1, y+2, x2 - 1, y2);
			gx.DrawLine(dark, x2, y+1, x2, y2);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The box covers the whole control, so its bevel follows the current Width and Height
			// on each paint.
			DrawBox(e.Graphics, 0, 0,Width, Height);
		}

		protected override void OnResize(EventArgs e)
		{
			// The bevel sits at the current edges, so after a resize the whole area must be
			// repainted, not only the newly exposed strip.
			base.OnResize (e);
			// Update Invalidate() gdi region to refresh since last resize
			this.Invalidate();
		}

	}
}
