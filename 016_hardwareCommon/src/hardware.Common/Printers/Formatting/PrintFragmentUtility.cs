/*
 * Parses a small tag markup into a flat list of PrintFragment objects, using a
 * character-by-character state machine. Tags b, i, u, w2, h2 and barcode switch font flags on
 * until their closing tag. Tags left, center and right set the alignment. The standalone hr and
 * space tags emit separator and blank fragments. Open tags are kept on a stack that closing tags
 * must match in order, and CRLF in the body becomes Enter fragments. Unknown, mismatched, unclosed
 * or unfinished tags throw.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using hardware.Common.Printers.Fonts;

namespace hardware.Common.Printers.Formatting
{
    public static class PrintFragmentUtility
    {
        /// <summary>
        /// Maps tag names to font flags; lookups use the default case-sensitive string comparer, so
        /// "B" is an unknown tag.
        /// </summary>
        static Dictionary<string, FontAttributes> attrDictionary = new Dictionary<string, FontAttributes>
        { 
            {"b", FontAttributes.Bold },
            {"i", FontAttributes.Italic },
            {"u", FontAttributes.Underline },
            {"w2", FontAttributes.DoubleWidth },
            {"h2", FontAttributes.DoubleHeight },
            {"barcode", FontAttributes.BarCode }
        };

        /// <summary>
        /// Maps tag names to alignments, also case-sensitive.
        /// </summary>
        static Dictionary<string, PrintJustify> justifyDictionary = new Dictionary<string, PrintJustify>
        { 
            {"left",PrintJustify.Left },
            {"center", PrintJustify.Center },
            {"right", PrintJustify.Right }
        };

        /// <summary>
        /// For example, "&lt;center&gt;&lt;b&gt;Hi&lt;/b&gt;&lt;/center&gt;\r\n" gives "Hi" bold
        /// and centered, then an Enter fragment aligned left.
        /// </summary>
        public static List<PrintFragment> ParseText(string text)
        {
            List<PrintFragment> result = new List<PrintFragment>();
            FragmentState state = FragmentState.ReadBody;
            var fragmentAttrs = FontAttributes.None;
            var textJustify = PrintJustify.Left;
            string currentText = string.Empty;
            string fragmentTag = string.Empty;
            var tagStack = new Stack<string>();
            // A null text throws here.
            var textLength = text.Length;
            for (var i = 0; i < textLength; i++)
            {
                switch (state)
                {
                    // The character right after '<' decides between a closing tag ('/') and an
                    // opening tag, whose first letter is kept.
                    case FragmentState.FirstBracket: // прочитан символ '<'
                        if (text[i] == '/')
                        {
                            state = FragmentState.EndTag;
                        }
                        else
                        {
                            state = FragmentState.StartTag;
                            fragmentTag += text[i];
                        }
                        break;
                    case FragmentState.StartTag:
                        //дочитываем открывающий тег
                        if (text[i] != '>')
                        {
                            fragmentTag += text[i];
                        }
                        else if (text[i] == '>')
                        {
                            // Whitespace is not trimmed, so only these exact spellings count. The
                            // hr and space tags emit a fragment with the current flags and
                            // alignment and are never pushed on the stack, so they take no closing
                            // tag.
                            if (fragmentTag == "hr" || fragmentTag == "hr /" || fragmentTag == "hr/")
                            {
                                result.Add(new PrintFragment() { FragmentText = "-", Attributes = fragmentAttrs, Justify = textJustify, FragmentType = FragmentType.Separator });
                                state = FragmentState.ReadBody;
                                fragmentTag = string.Empty;
                                currentText = string.Empty;
                                break;
                            }
                            if (fragmentTag == "space" || fragmentTag == "space /" || fragmentTag == "space/")
                            {
                                result.Add(new PrintFragment() { FragmentText = " ", Attributes = fragmentAttrs, Justify = textJustify, FragmentType = FragmentType.Space });
                                state = FragmentState.ReadBody;
                                fragmentTag = string.Empty;
                                currentText = string.Empty;
                                break;
                            }
                            //если это justify
                            PrintJustify justifyAttr;
                            // Alignment tags replace the current alignment rather than nesting it.
                            if (GetJustify(fragmentTag, out justifyAttr))
                            {
                                textJustify = justifyAttr;
                            }
                            else
                            {
                                //если это font attr
                                FontAttributes newAttr;
                                // Any other name must be a known font tag; flags accumulate with
                                // OR, so <b><i> gives Bold | Italic.
                                if (!GetAttributes(fragmentTag, out newAttr))
                                    throw new Exception(string.Format("Неизвестное имя закрывающего тега </'{0}'>", fragmentTag));
                                //добавляем атрибуты
                                fragmentAttrs = (fragmentAttrs | newAttr);
                            }
                            //запоминаем последний тег
                            tagStack.Push(fragmentTag);
                            //сбрасываем состояние
                            state = FragmentState.ReadBody;
                            fragmentTag = string.Empty;
                            currentText = string.Empty;
                        }
                        break;
                    case FragmentState.EndTag:
                        //дочитываем закрывающий тег
                        if (text[i] != '>')
                        {
                            fragmentTag += text[i];
                        }
                        else if (text[i] == '>')
                        {
                            PrintJustify justify;
                            // A closing tag with nothing open makes Pop throw. Otherwise its name
                            // must equal the most recent opening tag, so <b><i></b></i> fails.
                            var prevFragmentTag = tagStack.Pop();
                            if (prevFragmentTag != fragmentTag)
                            {
                                throw new Exception(string.Format("Несоответствие открывающего и закрывающего тэга '<{0}>', '</{1}'>", prevFragmentTag, fragmentTag));
                            }

                            if (GetJustify(fragmentTag, out justify))
                            {
                                // Closing an alignment tag always returns to Left, not to the
                                // enclosing alignment: in <center><right>a</right>b</center> the
                                // text b is left-aligned.
                                textJustify = PrintJustify.Left;
                            }
                            else
                            {

                                FontAttributes attr;
                                if (!GetAttributes(fragmentTag, out attr))
                                    throw new Exception(string.Format("Неизвестное имя закрывающего тега </'{0}'>", fragmentTag));
                                // A flag is cleared only when no copy of the same tag is still
                                // open, so in <b><b>x</b>y</b> the y stays bold. XOR clears the
                                // bit because the matching OR set it.
                                if (!tagStack.Contains(fragmentTag))
                                {
                                    fragmentAttrs = (fragmentAttrs ^ attr);
                                }

                            }
                            // снимаем состояние
                            state = FragmentState.ReadBody;
                            fragmentTag = string.Empty;
                            currentText = string.Empty;
                        }
                        break;
                    case FragmentState.ReadBody:
                        if (text[i] != '<')
                        {
                            currentText += text[i];

                            // A CRLF at the start of the accumulated text becomes a standalone
                            // Enter fragment and is dropped from the text.
                            if (currentText.StartsWith("\r\n"))
                            {
                                result.Add(new PrintFragment() { FragmentText = "\r\n", Attributes = fragmentAttrs, Justify = textJustify, FragmentType = FragmentType.Enter });
                                currentText = currentText.TrimStart('\r', '\n');
                            }

                            // Text ending in CRLF is split into a text fragment and an Enter
                            // fragment, so "ab\r\n" yields "ab" then Enter. A lone "\r\n" is
                            // caught by the check above first, so no empty text fragment appears.
                            if (currentText.EndsWith("\r\n"))
                            {
                                result.Add(new PrintFragment() { FragmentText = currentText.Substring(0, currentText.Length - 2), Attributes = fragmentAttrs, Justify = textJustify });
                                currentText = currentText.Substring(currentText.Length - 2, 2);
                                result.Add(new PrintFragment() { FragmentText = "\r\n", Attributes = fragmentAttrs, Justify = textJustify, FragmentType = FragmentType.Enter });
                                currentText = string.Empty;
                            }

                        }
                        else if (text[i] == '<')
                        {
                            // Pending text is flushed with the flags in force before the new tag
                            // takes effect.
                            if (currentText.Length > 0)
                            {
                                result.Add(new PrintFragment() { FragmentText = currentText, Attributes = fragmentAttrs, Justify = textJustify });
                            }
                            currentText = string.Empty;
                            fragmentTag = string.Empty;
                            state = FragmentState.FirstBracket;
                        }
                        break;
                }
            }
            // Tags still open at the end of the text are an error.
            if (tagStack.Count > 0)
                throw new Exception("неверный баланс открывающих-закрывающих тэгов");
            // Ending inside an unfinished tag, such as "abc<b", throws; trailing text without a
            // final CRLF becomes the last fragment.
            switch (state)
            {
                case FragmentState.ReadBody:
                case FragmentState.WaitForEnters:
                    if (currentText.Length > 0)
                    {
                        result.Add(new PrintFragment() { FragmentText = currentText, Attributes = fragmentAttrs, Justify = textJustify });
                    }
                    break;
                default:
                    throw new Exception("неверный синтаксис текста");
            }
            return result;
        }

        /// <summary>
        /// Returns false for names missing from attrDictionary, and the callers turn that into an
        /// exception.
        /// </summary>
        static bool GetAttributes(string name, out FontAttributes attr)
        {
            return attrDictionary.TryGetValue(name, out attr);
        }

        static bool GetJustify(string name, out PrintJustify justify)
        {
            return justifyDictionary.TryGetValue(name, out justify);
        }
    }
}
