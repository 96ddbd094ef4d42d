/*
 * Shows one picture file inside an auto-scrolling panel and lets the caller zoom, rotate, flip,
 * recolour and save it. Setting Picture reads the file into a memory stream, loads the image from
 * that stream and records the original width and height, which Zoom and the quarter-turn rotations
 * use to size the inner PictureBox. Every edit changes the loaded image in place and ends in
 * PictureDirtied, which sets IsDirty and raises DirtyChanged; SaveImage writes the image back and
 * clears the flag. Dragging with the left button pans the picture by moving the panel's scroll
 * position.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;

namespace Nordator.Utilities.UI
{
	/// <summary>
	/// Control for handling images
	/// </summary>
	public class ImageEx : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The handler to handle dirty flag events
		/// </summary>
		public event EventHandler DirtyChanged;

		/// <summary>
		/// Characters which define the graphics formats allowed
		/// </summary>
        public const string conImageFormatsFilterOpen =
			"JPEG Images (*.jpg,*.jpeg)|*.jpg;*.jpeg|"
			+ "Graphics Interchange Format (*.gif)|*.gif|"
			+ "Bitmap (*.bmp)|*.bmp|"
			+ "Portable Networks Graphics (*.png)|*.png|"
			+ "Enhanced Meta File (*.emf)|*.emf|"
			+ "Tag Image File Format (*.tif)|*.tiff;*.tif|"
			+ "Windows Meta File (*.wmf)|*.wmf";

		/// <summary>
		/// Characters which define the graphics formats supported
		/// </summary>
		public const string conImagemFormatsSupported = "*.jpg;*.jpeg;*.gif;*.bmp;*.png;*.emf;*.tiff;*.tif;*.wmf";

		/// <summary>
		/// Characters which define the graphics formats that can be saved
		/// </summary>
		public const string conImagemFormatsFilterSave =
			"Image Files|*.jpg;*.jpeg;*.gif;*.bmp;*.png;*.emf;*.tiff;*.tif;*.wmf";

		#region (private) attributes

		private string _strPicture = string.Empty;	// Store picture address for further references
		private int _zoom = 100;					// Zoom ratio of the image between 100% and 16.66%
		private int _originalHeight = 0;			// Stores the original height of the image
		private int _originalWidth = 0;				// Stores the original width of the image
		private System.Windows.Forms.PictureBoxSizeMode _sizeMode = PictureBoxSizeMode.Normal;	// Size mode of the sprite/image
		/// <summary>
		/// The drag anchor, in picture coordinates. It is set on left-button down and moved on
		/// every pan step.
		/// </summary>
		private System.Drawing.Point pntMousePos;	// Position of the mouse when image is being panned around

		/// <summary>
		/// Defines if the control can be modifies in the future
		/// </summary>
		private bool canModif = false;
		private bool bDirty;						// Specifies if the image has been modified
		/// <summary>
		/// Stays open while the image is in use, because a GDI+ image loaded from a stream keeps
		/// reading that stream. Dispose closes it along with the control.
		/// </summary>
		private System.IO.MemoryStream ms;			// var para aceder à imagem sem bloquear o ficheiro
		#endregion

		#region (private) controls
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.ComponentModel.Container components = null;
		#endregion

		#region constructor & destructor
		/// <summary>
		/// Constructor
		/// </summary>
		public ImageEx()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();

				if (ms != null)
					ms.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.AutoScroll = true;
			this.panel1.BackColor = System.Drawing.Color.Transparent;
			this.panel1.Controls.Add(this.pictureBox1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(348, 204);
			this.panel1.TabIndex = 2;
			this.panel1.Resize += new System.EventHandler(this.panel1_Resize);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(264, 136);
			this.pictureBox1.TabIndex = 1;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
			this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
			this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
			// 
			// ImageEx
			// 
			this.Controls.Add(this.panel1);
			this.Name = "ImageEx";
			this.Size = new System.Drawing.Size(348, 204);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Picture editor Methods

		#region Events functions
		/// <summary>
		/// Raised only when IsDirty changes to true.
		/// </summary>
		protected virtual void OnDirtyChanged()
		{
			if (DirtyChanged != null)
				DirtyChanged(this, EventArgs.Empty);
		}
		#endregion

		#endregion

		#region Visual Editing Properties

		#region Town's properties
		/// <summary>
		/// Define how to panel/picture is scaled in resize
		/// </summary>
		[DefaultValue(PictureBoxSizeMode.Normal)]
		public System.Windows.Forms.PictureBoxSizeMode SizeMode
		{
			get { return _sizeMode; }

			set
			{
				_sizeMode = value;
				pictureBox1.SizeMode = _sizeMode;
				// In Normal mode Zoom is applied again, which sizes the picture from the original
				// dimensions. Other modes make the picture fit the panel, and panel1_Resize keeps
				// it fitted for the stretch and zoom modes.
				if (_sizeMode == PictureBoxSizeMode.Normal)
					Zoom = _zoom;
				else
					pictureBox1.Size = panel1.Size;
			}
		}

		/// <summary>
		/// Implement zoom only if SizeMode is Normal
		/// </summary>
		[DefaultValue(100)]
		public int Zoom
		{
			get { return _zoom; }

			set
			{
				_zoom = value;
				// At exactly 100 the image is drawn at its own size; any other value stretches it
				// to the box. The box is then sized from the original dimensions, so an 800 by 600
				// image at 50 gives a box 400 wide and 300 high.
				pictureBox1.SizeMode = (_zoom==100)
					? PictureBoxSizeMode.Normal 
					: PictureBoxSizeMode.StretchImage;

				// força o tamanho do picturebox
				pictureBox1.Height = Convert.ToInt32(_zoom/100.0*_originalHeight);
				pictureBox1.Width = Convert.ToInt32(_zoom/100.0*_originalWidth);
			}
		}

		/// <summary>
		/// Original width read from file
		/// </summary>
		public int OriginalWidth
		{
			get { return _originalWidth;}
		}

		/// <summary>
		/// Original height read from file
		/// </summary>
		public int OriginalHeight
		{
			get { return _originalHeight;}
		}

		/// <summary>
		/// Defines if the image is RGB 24 bits with no alpha. Otherwise returns false.
		/// </summary>
		public bool CanModify
		{
			get { return canModif; }
		}

		/// <summary>
		/// Specifies if the image has been modified
		/// </summary>
		public bool IsDirty
		{
			get { return bDirty;}
			set
			{
				// Setting the same value does nothing. DirtyChanged fires only on the change to
				// true, so listeners are not told when a save or a reload clears the flag.
				if (bDirty!=value)
				{
					bDirty = value;
					if (bDirty)
						OnDirtyChanged();	// dispara o evento
				}
			}
		}
		#endregion
		#endregion


		#region Image Specific Properties
		/// <summary>
		/// Get and Set the name of the image object with the parent's address.
		/// </summary>
		[DefaultValue("")]
		[System.ComponentModel.Editor(typeof(System.Windows.Forms.Design.FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string Picture
		{
			get {return _strPicture; }
			set
			{
				// The image and stream of an earlier load are released once they are replaced.
				Image oldImage = pictureBox1.Image;
				MemoryStream oldMs = ms;
				_strPicture = (value==null) ? String.Empty : value;
				if (!String.IsNullOrEmpty(_strPicture))
				{
					try
					{
						if (!File.Exists(_strPicture))
							throw new FileNotFoundException();

						// Load and display the image
						// Abrir a imagem em memória é obrigatório para os ficheiros serem libertos
						ms = new MemoryStream(File.ReadAllBytes(_strPicture));
						pictureBox1.Image = Image.FromStream(ms);
						
						// mostra a imagem na proporção normal (1:1) recalcular o autoscroll 
						pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
						pictureBox1.Size = panel1.Size;
						pictureBox1.SizeMode = PictureBoxSizeMode.Normal;
						// Store the original dimensions of the image
						_originalHeight = pictureBox1.Image.Height;
						_originalWidth = pictureBox1.Image.Width;
						_zoom = 100;

						// Checks if the image is 24 bits per pixel RGB with no alpha canel
						canModif = pictureBox1.Image.PixelFormat == PixelFormat.Format24bppRgb;

						IsDirty = false;
					}
					catch
					{
						// Any failure, including a missing file or an unreadable image, silently
						// clears the path, and the check below then empties the picture.
						_strPicture = String.Empty;
					}
				}
				if (String.IsNullOrEmpty(_strPicture))
					pictureBox1.Image = null;
				if (oldImage != null) oldImage.Dispose();
				if (oldMs != null && oldMs != ms) oldMs.Dispose();
			}
		}
		#endregion

		#region Context Menu
		/// <summary>
		/// Assigning the current path again reloads the file from disk and throws away all unsaved
		/// edits. If the file is now gone, the picture is cleared.
		/// </summary>
		private void mnuReload_Click(object sender, System.EventArgs e)
		{
			// Recarrega a imagem original
			Picture = _strPicture;
		}
		#endregion

		#region Image manipulation

		/// <summary>
		/// Gravar imagem em um ficheiro
		/// </summary>
		/// <returns>true se grava ok, false se cancelar</returns>
		public bool SaveImage(bool bolShowSaveDialog)
		{
			ImageFormat format;
			// With the dialog, cancelling returns false and leaves the path unchanged, and the
			// chosen file becomes the path for later saves and reloads. The format comes from the
			// path's extension, so an unknown extension throws before anything is written.
			if (bolShowSaveDialog)
			{
				// Caixa de dialogo para especificar onde gravar ficheiros
				using (var objSaveDialog = new SaveFileDialog()
				{
					InitialDirectory = Path.GetDirectoryName(_strPicture),
					Filter = conImagemFormatsFilterSave,
					FileName = Path.GetFileName(_strPicture),
					OverwritePrompt = true
				})
				{
					if (objSaveDialog.ShowDialog() != DialogResult.OK)
						return false;
					_strPicture = objSaveDialog.FileName;
				}
			}

			//Grava a imagem em ficheiro
			format = ImageFormatFromFileName(_strPicture);

			// Se o ficheiro já existe, guarda num temporário e
			// depois apaga o original e renomeia o temporário...
			if (File.Exists(_strPicture))
			{
				// For example, photo.JPG is first written as photo_new.jpg, using the lower-cased
				// extension, after any leftover file with that name is deleted. The original is
				// deleted only once the new copy has been written, and the copy then takes its
				// name.
				string sExt = Path.GetExtension(_strPicture).ToLower();
				string sNewFile = _strPicture.Substring(0, _strPicture.Length-sExt.Length) + "_new" + sExt;
				File.Delete(sNewFile);
				pictureBox1.Image.Save(sNewFile, format);
				File.Delete(_strPicture);
				File.Move(sNewFile, _strPicture);
			}
			else
				pictureBox1.Image.Save(_strPicture, format);

			IsDirty = false;
			return true;
		}
		/// <summary>
		/// Rotate 90 clockwise
		/// </summary>
		public void Rotate90()
		{
			// A quarter turn swaps width and height. In Normal mode the stored dimensions are
			// swapped and Zoom is applied again, so an 800 by 600 image at 50 becomes a box 300
			// wide and 400 high.
			pictureBox1.Image.RotateFlip(RotateFlipType.Rotate90FlipNone);
			if (_sizeMode == PictureBoxSizeMode.Normal)
			{
				int intTemp = _originalHeight;
				_originalHeight = _originalWidth;
				_originalWidth = intTemp;
				Zoom = _zoom;
			}
			PictureDirtied();
		}

		/// <summary>
		/// Rotate 180 clockwise
		/// </summary>
		public void Rotate180()
		{
			// A half turn keeps the width and height, so the box size is left alone.
			pictureBox1.Image.RotateFlip(RotateFlipType.Rotate180FlipNone);
			PictureDirtied();
		}

		/// <summary>
		/// Rotate 270 clockwise
		/// </summary>
		public void Rotate270()
		{
			// Same swap of dimensions as Rotate90, because a three-quarter turn also exchanges
			// width and height.
			pictureBox1.Image.RotateFlip(RotateFlipType.Rotate270FlipNone);
			if (_sizeMode == PictureBoxSizeMode.Normal)
			{
				int intTemp = _originalHeight;
				_originalHeight = _originalWidth;
				_originalWidth = intTemp;
				Zoom = _zoom;
			}
			PictureDirtied();
		}

		/// <summary>
		/// Mirror horizontally
		/// </summary>
		public void FlipX()
		{
			pictureBox1.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);
			PictureDirtied();
		}

		/// <summary>
		/// Mirror vertically
		/// </summary>
		public void FlipY()
		{
			// Turning the image 180 degrees and then mirroring it left to right turns it upside
			// down.
			pictureBox1.Image.RotateFlip(RotateFlipType.Rotate180FlipX);
			PictureDirtied();
		}

		/// <summary>
		/// Mirror horizontally and vertically (same as Rotate180)
		/// </summary>
		public void FlipXY()
		{
			// The same transform as Rotate180.
			pictureBox1.Image.RotateFlip(RotateFlipType.Rotate180FlipNone);
			PictureDirtied();
		}

		/// <summary>
		/// Brighten an image by step
		/// </summary>
		/// <param name="step">May be a positive integer, where steps can be 1 - 255.
		/// A negative value puts the image parameters outside the bitmaps limit. Not recomended to put any steps between -1 and 1
		/// </param>
		public void Brighten(int step)
		{
			// The cast requires the loaded image to be a Bitmap. ImageModif works on that same
			// object, and PictureDirtied then repaints it.
			ImageModif.Brighten((Bitmap)pictureBox1.Image, step);
			PictureDirtied();
		}

		/// <summary>
		/// Passes the image to shades of gray
		/// </summary>
		public void GrayScale()
		{
			ImageModif.GreyScale((Bitmap)pictureBox1.Image);
			PictureDirtied();
		}

		/// <summary>
		/// Inverts the colors of the pictures
		/// </summary>
		public void Invert()
		{
			ImageModif.Invert((Bitmap) pictureBox1.Image);
			PictureDirtied();
		}
		#endregion

		#region Panning Image
		#region Pan points
		/// <summary>
		/// Stores the position where the right mouse butotn was pressed
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">MuoseEventArgs</param>
		private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
		{
			// The left button stores the drag anchor and shows the hand cursor. The right button
			// shows the picture's ContextMenu at the pointer, but only if one is assigned.
			if (e.Button == MouseButtons.Left)
			{
				pntMousePos = new Point(e.X, e.Y);
				this.Cursor = Cursors.Hand;
			}
			else if (e.Button == MouseButtons.Right)
				// desenha o context menu correcto na possição do mouse
				if (pictureBox1.ContextMenu!=null)
					pictureBox1.ContextMenu.Show(pictureBox1,  new Point(e.X, e.Y));
		}

		/// <summary>
		/// Clears the pan variable and sest the cursor to default
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">MuoseEventArgs</param>
		private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
		{
			// The cursor goes back to the default for any button released.
			this.Cursor = Cursors.Default;
		}
		#endregion

		#region Perform pan
		/// <summary>
		/// Does the actual pan around
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">MuoseEventArgs</param>
		private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)	// pan
			{
				// calculates the amoun of deviation from the original mouse position and stores it in the scroll propertie of the panel
				int x = panel1.AutoScrollPosition.X + (e.X - pntMousePos.X);
				int y = panel1.AutoScrollPosition.Y + (e.Y - pntMousePos.Y);

				Point orig = new Point(panel1.AutoScrollPosition.X, panel1.AutoScrollPosition.Y);

				// The setter takes positive offsets while the getter returns negative ones, hence
				// the negation.
				panel1.AutoScrollPosition = new Point(-x, -y);
				// The panel limits scrolling to its range, so the anchor is shifted by how far the
				// panel really scrolled. The picture moved that far under the pointer; in the
				// example it is shifted by -20 back to 10. Without this shift, the next move would
				// count the same distance again.
				panel1.Refresh();

				// the startXY should be revised after the scroll action has been completed, because otherwise 'wrong' values would be added
				pntMousePos = new Point(e.X + (orig.X - panel1.AutoScrollPosition.X),
				                   e.Y + (orig.Y - panel1.AutoScrollPosition.Y));
			}
		}
		#endregion
		#endregion

		#region Panel Resize
		/// <summary>
		/// Resize image to fit panel
		/// </summary>
		private void panel1_Resize(object sender, EventArgs e)
		{
			// Only the stretch and zoom modes follow the panel. In Normal mode the box keeps its
			// zoomed size and the panel scrolls instead.
			if ( (_sizeMode == PictureBoxSizeMode.StretchImage)
			        || (_sizeMode == PictureBoxSizeMode.Zoom))
			{
				// refreshs the size of the picture box to fit the panel
				pictureBox1.Size = panel1.Size;
			}
		}
		#endregion
		
		#region Picture Modified
        private void PictureDirtied()
        {
            // Every edit ends here, and Refresh repaints the changed image at once.
            IsDirty = true;
            pictureBox1.Refresh();
        }
        #endregion
    
        #region Saving Images
        /// <summary>
        /// Define o formato da imagem consoante o nome do ficheiro a gravar
        /// </summary>
        /// <param name="sFilename">Nome do ficheiro</param>
        /// <returns>Formato da imagem</returns>
        public static ImageFormat ImageFormatFromFileName(string sFilename)
        {
            // Lower-casing lets ".JPG" match. ".jpg" and ".jpeg" both give JPEG, and any other
            // extension, including none, throws ApplicationException.
            string sExtension = Path.GetExtension(sFilename).ToLower();
            switch (sExtension)
            {
                case ".jpg":
                case ".jpeg": return ImageFormat.Jpeg;
                case ".gif": return ImageFormat.Gif;
                case ".bmp": return ImageFormat.Bmp;
                case ".emf": return ImageFormat.Emf;
                case ".png": return ImageFormat.Png;
                case ".tif":
                case ".tiff": return ImageFormat.Tiff;
                case ".wmf": return ImageFormat.Wmf;
                default: throw new ApplicationException("Invalid picture format");
            }
        }
        #endregion
    }
}
