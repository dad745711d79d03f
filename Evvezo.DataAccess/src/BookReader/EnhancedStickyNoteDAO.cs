/*
 * Holds one sticky note's position, size, docking, timestamps, type and text box data as a mutable
 * record. Every numeric value is kept in a long field but exposed through an int property, apart
 * from the two timestamps. An instance can be created empty and filled through setters, or built
 * from a dynamic object. The dynamic constructor copies only a subset of the fields, so the rest
 * keep their default of zero or null until a setter assigns them.
 */
namespace Evvezo.DataAccess.BookReader
{
    public class EnhancedStickyNoteDAO
    {
        private long _Id;
        private long _ContentPageId;
        private long _Content_markup_id;
        /// <summary>
        /// Left and top positions are kept as strings, while the docked positions, width and height
        /// are numeric.
        /// </summary>
        private string _Left_position;
        private string _Top_position;
        private long _Width;
        private long _Height;
        private long _Zindex;
        private long _Dock_state;
        private long _Dock_left_position;
        private long _Dock_top_position;
        private long _Created_ts;
        private long _Modified_ts;
        private string _Note_type;
        private long _Resolution_height;
        private long _Resolution_width;
        private long _Highlight_id;
        private long _TextBoxId;
        private string _TextBoxText;


        public EnhancedStickyNoteDAO() {

        }
        /// <summary>
        /// Reads lowercase, underscore-named members from o, and maps text to TextBoxText. It does
        /// not set ContentPageId, Zindex, docking, resolution, Highlight_id or TextBoxId. id,
        /// content_markup_id, width and height fall back to 0 when null. created_ts and modified_ts
        /// have no fallback, so a null there throws at runtime because null cannot be converted to
        /// long.
        /// </summary>
        public EnhancedStickyNoteDAO(dynamic o)
        {
            _Id = o.id ?? 0;
            _Content_markup_id = o.content_markup_id ?? 0;
            // Assigned without a fallback, so these strings stay null when the source members are
            // null.
            _Left_position = o.left_position;
            _Top_position = o.top_position;
            _Width = o.width ?? 0;
            _Height = o.height ?? 0;
            _Created_ts = o.created_ts;
            _Modified_ts = o.modified_ts;
            _Note_type = o.note_type;
            _TextBoxText = o.text;
        }

        /// <summary>
        /// The same pattern holds for every int property here: the long is cast to int unchecked,
        /// so a value above int.MaxValue wraps, for example 2147483648 reads back as -2147483648.
        /// Setters take int, so such a value can only arrive through the dynamic constructor.
        /// </summary>
        public int Id
        {
            get { return (int)_Id; }
            set
            {
                _Id = value;
            }
        }
        public int ContentPageId
        {
            get { return (int)_ContentPageId; }
            set
            {
                _ContentPageId = value;
            }
        }
        public int Content_markup_id
        {
            get { return (int)_Content_markup_id; }
            set
            {
                _Content_markup_id = value;
            }
        }
        public string Left_position
        {
            get { return _Left_position; }
            set
            {
                _Left_position = value;
            }
        }
        public string Top_position
        {
            get { return _Top_position; }
            set
            {
                _Top_position = value;
            }
        }
        public int Width
        {
            get { return (int)_Width; }
            set
            {
                _Width = value;
            }
        }
        public int Height
        {
            get { return (int)_Height; }
            set
            {
                _Height = value;
            }
        }
        public int Zindex
        {
            get { return (int)_Zindex; }
            set
            {
                _Zindex = value;
            }
        }
        public int Dock_state
        {
            get { return (int)_Dock_state; }
            set
            {
                _Dock_state = value;
            }
        }
        public int Dock_left_position
        {
            get { return (int)_Dock_left_position; }
            set
            {
                _Dock_left_position = value;
            }
        }
        public int Dock_top_position
        {
            get { return (int)_Dock_top_position; }
            set
            {
                _Dock_top_position = value;
            }
        }
        /// <summary>
        /// Unlike the other numeric properties, the timestamps are returned as long with no
        /// narrowing.
        /// </summary>
        public long Created_ts
        {
            get { return _Created_ts; }
            set
            {
                _Created_ts = value;
            }
        }
        public long Modified_ts
        {
            get { return _Modified_ts; }
            set
            {
                _Modified_ts = value;
            }
        }
        public string Note_type
        {
            get { return _Note_type; }
            set
            {
                _Note_type = value;
            }
        }
        public int Resolution_height
        {
            get { return (int)_Resolution_height; }
            set
            {
                _Resolution_height = value;
            }
        }
        public int Resolution_width
        {
            get { return (int)_Resolution_width; }
            set
            {
                _Resolution_width = value;
            }
        }
        public int Highlight_id
        {
            get { return (int)_Highlight_id; }
            set
            {
                _Highlight_id = value;
            }
        }
        public int TextBoxId
        {
            get { return (int)_TextBoxId; }
            set
            {
                _TextBoxId = value;
            }
        }
        public string TextBoxText
        {
            get { return _TextBoxText; }
            set
            {
                _TextBoxText  = value;
            }
        }
        
        
        /// <summary>
        /// Has no backing field and is not read by the dynamic constructor, so it stays 0 unless
        /// set.
        /// </summary>
        public int HighlightType { get; set; }
        
        }
    
}
