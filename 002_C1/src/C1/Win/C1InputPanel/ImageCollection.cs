using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;

using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;

using Util.Localization;

namespace C1.Win.C1InputPanel
{
	#region *** ImageCollection
	/// <summary>
	/// List of images to use in <see cref="C1InputPanel"/> items.
	/// </summary>
	[Editor("C1.Win.C1InputPanel.Design.ImageCollectionEditor, C1.Win.C1InputPanel.4.Design, Version=4.0.20123.156", typeof(UITypeEditor))]
	public class ImageCollection : CollectionBase
	{
		/// <summary>
		/// Pairs of display text and patterns for file dialogs, separated by '|'; NewEntries passes
		/// it through the localizer before use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const string IMAGE_FILTER = "All Image Files|*.bmp;*.png;*.gif;*.jpg;*.dib;*.ico;*.cur;*.wmf;*.emf"
			+ "|Bitmaps (*.bmp;*.dib)|*.bmp;*.dib|Icons & Cursors (*.ico;*.cur)|*.ico;*.cur"
			+ "|Web Images (*.gif;*.jpg;*.png)|*.gif;*.jpg;*.png|Metafiles (*.wmf;*.emf)|*.wmf;*.emf"
			+ "|All Files (*.*)|*.*";

		#region ** fields
		private System.ComponentModel.Component _owner;
		#endregion

		#region ** events

		/// <summary>
		/// Occurs when list items are added, removed, or changed.
		/// </summary>
		[LocalizedDescription("Occurs when list items are added, removed, or changed.")]
		public event ListChangedEventHandler ListChanged;
		#endregion

		#region ** ctor
		/// <summary>
		/// Creates a new instance of <see cref="ImageCollection"/> class.
		/// </summary>
		/// <param name="owner">Owner of the containing list of images.</param>
		public ImageCollection(System.ComponentModel.Component owner)
		{
			_owner = owner;
		}
		#endregion

		#region ** list methods
		/// <summary>
		/// Add a new item to the collection of images.
		/// </summary>
		/// <param name="entry">Entry to add.</param>
		/// <returns>Index of the added entry.</returns>
		public int Add(ImageEntry entry)
		{
			return List.Add(entry);
		}
		/// <summary>
		/// Add a new item to the collection of images.
		/// </summary>
		/// <param name="key">Name of the image.</param>
		/// <param name="image">Image itself.</param>
		/// <returns>Index of the added entry.</returns>
		public int Add(string key, Image image)
		{
			return Add(new ImageEntry(key, image));
		}
		/// <summary>
		/// Add a new item to the collection of images.
		/// </summary>
		/// <param name="list">Image list with images to add to the collection.</param>
		public void Add(ImageList list)
		{
			// Keys are taken from the image list; the images are added in key order under those
			// names.
			for (int i = 0; i < list.Images.Count; i++)
			{
				Add(list.Images.Keys[i], list.Images[i]);
			}
		}
		/// <summary>
		/// Insert a new entry to the collection.
		/// </summary>
		/// <param name="index">Position of the new entry.</param>
		/// <param name="entry">Image entry.</param>
		public void Insert(int index, ImageEntry entry)
		{
			List.Insert(index, entry);
		}
		/// <summary>
		/// Remove the specified entry from the collection.
		/// </summary>
		/// <param name="entry"></param>
		public void Remove(ImageEntry entry)
		{
			List.Remove(entry);
		}
		/// <summary>
		/// Gets or sets a specified entry using its index.
		/// </summary>
		public ImageEntry this[int index]
		{
			get { return (ImageEntry)List[index]; }
			set { List[index] = value; }
		}
		/// <summary>
		/// Determines an index of the specified item.
		/// </summary>
		/// <param name="entry">The item to determine index for.</param>
		/// <returns>Index of the item, or -1 if value is not found.</returns>
		public int IndexOf(ImageEntry entry)
		{
			return List.IndexOf(entry);
		}
		/// <summary>
		/// Determines whether the specified item is in the collection.
		/// </summary>
		/// <param name="entry">Item to search in the collection.</param>
		/// <returns>True, if the specified item is in the collection, otherwise, false.</returns>
		public bool Contains(ImageEntry entry)
		{
			return List.Contains(entry);
		}
		#endregion

		#region ** image properties
		/// <summary>
		/// Gets or sets a specified entry in the collection based on its string name.
		/// </summary>
		public ImageEntry this[string key]
		{
			// Returns the first entry whose key matches without regard to case, or null when there
			// is none.
			get
			{
				int index = IndexOf(key);
				if (index >= 0)
					return (ImageEntry)List[index];
				else
					return null;

			}
		}
		/// <summary>
		/// Determines whether the specified array item is in the collection.
		/// </summary>
		/// <param name="key">String name of the entry to search in the collection.</param>
		/// <returns>True, if the specified item is in the collection, otherwise, false.</returns>
		public bool Contains(string key)
		{
			return IndexOf(key) > -1;
		}
		/// <summary>
		/// Determines an index of the specified item in the collection.
		/// </summary>
		/// <param name="key">String name to determine index for.</param>
		/// <returns>Index of the item, or -1 if value is not found in the collection.</returns>
		public int IndexOf(string key)
		{
			for (int index = 0; index < List.Count; index++)
			{
				// The comparison ignores case, so "Icon" and "icon" find the same entry; duplicate
				// keys are allowed and only the first one is found.
				if (String.Compare(this[index].Key, key, true) == 0)
					return index;
			}

			return -1;
		}


		#endregion

		#region ** hashtable conversion
		internal IDictionary ToHashtable()
		{
			// The keys ignore case in the same way as IndexOf. When keys repeat, the last entry
			// wins, and entries with no image are skipped.
			Hashtable hash = new Hashtable(StringComparer.InvariantCultureIgnoreCase);

			foreach (ImageEntry item in this)
			{
				if (item.Image != null)
					hash[item.Key] = item.Image;
			}

			return hash;
		}

		#endregion

		#region ** notifications
		/// <summary>
		/// Raises the <see cref="ListChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnListChanged(ListChangedEventArgs e)
		{
			if (this.ListChanged != null)
				this.ListChanged(this, e);
		}
		/// <summary>
		/// Event is raised after the collection has been cleared.
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete();

			// A Clear is reported as a single Reset with index -1, not as one event per item.
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

		/// <summary>
		/// Event is raised after a new item has been inserted into collection.
		/// </summary>
		/// <param name="index">Index of the new item.</param>
		/// <param name="value">The new item.</param>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);

			OnListChanged((new ListChangedEventArgs(ListChangedType.ItemAdded, index)));
		}

		/// <summary>
		/// Event is raised after an item has been removed from collection.
		/// </summary>
		/// <param name="index">Position of the removed item.</param>
		/// <param name="value">The removed object.</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);

			OnListChanged((new ListChangedEventArgs(ListChangedType.ItemDeleted, index)));
		}

		/// <summary>
		/// Event is raised after the value of an item has been changed.
		/// </summary>
		/// <param name="index">Position of the changed item.</param>
		/// <param name="oldValue">Changed item old value.</param>
		/// <param name="newValue">Changed item new value.</param>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);

			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
		}

		#endregion
	}
	#endregion

	#region *** ImageEntry
	/// <summary>
	/// One element in the <see cref="ImageCollection"/> collection of images.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(ImageEntryTypeConverter))]
	public class ImageEntry : ICloneable, ISerializable
	{
		#region ** fields
		private Image _image;
		private String _key;
		#endregion

		#region ** ctor
		/// <summary>
		/// Creates a new instance of <see cref="ImageEntry"/> class.
		/// </summary>
		/// <param name="key">Name of the image.</param>
		/// <param name="image">Image itself.</param>
		public ImageEntry(string key, Image image)
		{
			_key = key;
			_image = image;
		}
		/// <summary>
		/// Creates a new instance of <see cref="ImageEntry"/> class.
		/// </summary>
		public ImageEntry() : this(string.Empty, null)
		{
		}
		#endregion

		#region ** serialization
		/// <summary>
		/// Initializes a new instance of the <see cref="ImageEntry"/> class.
		/// </summary>
		/// <param name="info">Serialization information.</param>
		/// <param name="context">Streaming context.</param>
		protected ImageEntry(SerializationInfo info, StreamingContext context)
		{
			// Unknown names are ignored and missing names leave the field at its default, so older
			// or partial data still loads.
			foreach (SerializationEntry entry in info)
			{
				switch (entry.Name)
				{
					case "Key": _key = (string)entry.Value; break;
					case "Image": _image = (Image)entry.Value; break;
				}
			}
		}
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Key", _key);
			info.AddValue("Image", _image);
		}

		#endregion

		#region ** ICloneable implementation
		object ICloneable.Clone()
		{
			// A shallow clone: the copy shares the same Image instance.
			return new ImageEntry(_key, _image);
		}

		#endregion

		#region ** object model
		/// <summary>
		/// Gets or sets name of the image.
		/// </summary>
		public string Key
		{
			get
			{
				return _key;
			}
			set
			{
				_key = value;
			}
		}
		/// <summary>
		/// Gets or sets the image itself.
		/// </summary>
		public Image Image
		{
			get
			{
				return _image;
			}
			set
			{
				_image = value;
			}
		}
		#endregion

		#region ** static methods
		/// <summary>
		/// Add new entries to the collection.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static ArrayList NewEntries(bool multiSelect)
		{
			ArrayList arr = new ArrayList();
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = Localizer.GetString(ImageCollection.IMAGE_FILTER);
				// This preset file name makes the dialog show every supported image type at first.
				dlg.FileName = "*.bmp;*.dib;*.ico;*.cur;*.gif;*.jpg;*.wmf;*.emf;*.png";
				dlg.Multiselect = multiSelect;

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					foreach (string fileName in dlg.FileNames)
					{
						// Files that fail to load as images are skipped silently, so the returned
						// list may be shorter than the selection, or empty.
						try
						{
							Image image = Image.FromFile(fileName);

							ImageEntry entry = new ImageEntry();
							// The key is the file name with its extension, for example "logo.png".
							entry.Key = Path.GetFileName(fileName);
							entry.Image = image;

							arr.Add(entry);
						}
						catch { }
					}
				}
			}
			return arr;
		}

		/// <summary>
		/// Returns new image entry from the open file dialog.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static ImageEntry NewEntry()
		{
			// Returns null when the dialog is cancelled or the chosen file is not an image.
			ArrayList arr = NewEntries(false);
			if (arr.Count != 0)
			{
				return (ImageEntry)arr[0];
			}

			return null;
		}

		#endregion
	}
	#endregion

	#region *** ImageEntryTypeConverter
	/// <summary>
	/// Specifies type converter for the <see cref="ImageEntry"/> type.
	/// </summary>
	public class ImageEntryTypeConverter : TypeConverter
	{
		/// <summary>
		/// Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
		/// </summary>
		/// <param name="context">The context</param>
		/// <param name="destType">The destination type</param>
		/// <returns>True if <paramref name="destType"/> is an instance descriptor, otherwise returns the value from the base implementation.</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			// Designer code serialization uses the instance descriptor to write new
			// ImageEntry(key, image).
			if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
				return true;

			return base.CanConvertTo(context, destType);
		}
		/// <summary>
		/// Converts the given value object to the specified type, using the specified context and culture information.
		/// </summary>
		/// <param name="context">The context</param>
		/// <param name="culture">The culture</param>
		/// <param name="value">The <see cref="ImageEntry"/> to convert</param>
		/// <param name="destType">The destination type, must be an instance descriptor</param>
		/// <returns>An instance descriptor from the constructor of <see cref="ImageEntry"/> and the value of the image entry properties</returns>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
		{
			if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
			{
				// Depends on the public (string, Image) constructor; if it is renamed or removed,
				// constructor becomes null.
				System.Reflection.ConstructorInfo constructor = typeof(ImageEntry).GetConstructor(new Type[] { typeof(string), typeof(Image) });
				return new System.ComponentModel.Design.Serialization.InstanceDescriptor(constructor, new object[] { ((ImageEntry)value).Key, ((ImageEntry)value).Image });
			}
			return base.ConvertTo(context, culture, value, destType);
		}
	}
	#endregion
}
