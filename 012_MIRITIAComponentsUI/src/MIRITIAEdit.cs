/*
 * Provides three single-purpose text editors: a masked PF code editor, a phone editor and an IP
 * editor. The PF editor's text watcher validates each inserted character by its position. It also
 * auto-inserts separators and repeats the last remembered sections, and it restores the previous
 * text when a character is rejected. Those sections are captured into static fields when the
 * control loses focus, so every PFTextEdit instance shares them.
 */
using System;
using System.Runtime;
using System.Linq;

using MIRITIA;
using MIRITIA.Core;

using Android.Content;
using Android.Util;
using Android.Widget;
using Android.Text;
using Android.Views;
using Android.Graphics;
using Android.Graphics.Drawables;

using Java.Lang;

namespace MIRITIA.Components.UI
{
	public class PFTextEdit: TextEdit {
		
		public const short PF_MAXLENGHT = 14;
		
		public PFTextEdit(Context context): base(context) {
		}
		public PFTextEdit(Context context, IAttributeSet attrs) : base(context, attrs) {
		}
		public PFTextEdit(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) {
		}
		
		protected override void InitControl() {
			base.InitControl();
			InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagCapCharacters | Android.Text.InputTypes.TextFlagCapWords;
			SetLenght(PF_MAXLENGHT + 1);
			SetMaxLines(1);
            AddTextChangedListener(new ValidateTextWatcher(this));
        }
		
		/// <summary>
		/// Shared by all instances and filled on focus loss. With the mask checked below,
		/// "PF12/3450/A123" stores "3450" here and "A123" in LastComune.
		/// </summary>
		public static string LastFoglio = "";
		public static string LastComune = "";
		
		class ValidateTextWatcher: Java.Lang.Object, ITextWatcher {
			private EditText m_control;
			private string previousText = "PF";
			public ValidateTextWatcher(EditText control) {
				m_control = control;
				previousText = m_control.Text;
			}
			public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count) {
				// s new Text, start position in text of the change in S,
				// before how many character pre existing, count how many character added
				// so  " ".Replace("a","bbb") = (s string, start = 0, before = 1, count = 3)
				// we don't focus on deletions, just insertions
				bool valid = true;
				// Positions 2-3, 5-7 and 11-13 need a digit, and 8, 10 and 14 need a letter or
				// '0'. Other positions, including the separators at 4 and 9, are not checked.
				if (before <= 0) {
					if (start == 2 || start == 3 ||
						start == 5 || start == 6 ||start == 7 ||
						start == 11 || start == 12 || start == 13) // allow only numbers
						valid = (s.CharAt(start) >= '0' && s.CharAt(start) <= '9');
					else if (start == 8 || start == 10 || start == 14) // allow only letters or zero
						valid = ((s.CharAt(start) >= 'A' && s.CharAt(start) <= 'Z') ||
						         (s.CharAt(start) >= 'a' && s.CharAt(start) <= 'z') ||
						         (s.CharAt(start) == '0'));
					if (!valid) {
                        m_control.Text = ""; 
                        m_control.Append(previousText);
						
						return;
					}
					// Appends made here re-enter this watcher. Typing the character that ends at
					// index 4 appends "/". That insertion ends at 5, so it appends LastFoglio plus
					// "/" when one is stored. That append ends at 10 and adds LastComune, so one
					// keystroke can fill in both remembered sections.
					if ((start + count) == 4 || (start + count) == 9) {
                        m_control.Append("/");
					}
					if ((start + count) == 5 && LastFoglio.Length > 0) {
                        m_control.Append(LastFoglio + "/");
					}
					if ((start + count) == 10 && LastComune.Length > 0) {
						m_control.Append(LastComune);
					}
				}
			}
            
			public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after) {
				// Not updated for changes starting at index 0. As a result, the restore sequence
				// (clearing the text, then appending from index 0) keeps the snapshot it is
				// restoring.
				if (start != 0)
                    previousText = m_control.Text;
			}
            
			public void AfterTextChanged(IEditable s) {
				// no real need for this, but they want us to implement it, so what the hell.
			}
		}
		
		protected override void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect) {
            if (gainFocus)
            {
                base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
                
                // An empty control is seeded with the fixed "PF" prefix, which fills the unchecked
                // positions 0 and 1.
                if (Text.Length <= 0)
                    Append("PF");
			} else {
				// Sections are remembered only when both separators sit where the mask puts them.
				if (Text.Length >= 10 && Text[4] == '/' && Text[9] == '/') {
					LastFoglio = Text.Substring(5, 4);
					if (Text.Length >= 14) {
						LastComune = Text.Substring(10,4);
					}
				}
                base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
			}
		}
	}
	public class PhoneEdit: TextEdit {

        public PhoneEdit(Context context) : base(context)
        {
        }
        public PhoneEdit(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
        public PhoneEdit(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected override void InitControl() {
			base.InitControl();
			SetMaxLines(1);
			Gravity = GravityFlags.CenterVertical | GravityFlags.Right;
			InputType = Android.Text.InputTypes.ClassPhone;
			SetLenght(25);
		}
	}

	public class IPEdit: TextEdit {

        public IPEdit(Context context) : base(context)
        {
        }
        public IPEdit(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
        public IPEdit(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected override void InitControl() {
			base.InitControl();
			SetMaxLines(1);
			Gravity = GravityFlags.CenterVertical | GravityFlags.Right;
			InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
			// The key listener limits the characters the field accepts to digits and '.'.
			KeyListener = Android.Text.Method.DigitsKeyListener.GetInstance("0123456789.");
			SetLenght(25);
		}
    }
}
