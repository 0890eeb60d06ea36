using UnityEngine.Events;

using Jaldalin.Gfx;
using Jaldalin.Utils;
using Jaldalin.Gfx.Anims;


namespace Rogue.Gfx.Anims
{

    /// <summary>
    /// Combat and chat log. The 28 TextAnims show the newest entries at the bottom. Collapsed, only
    /// the bottom three show (the top two of those faded). Expanded history shows all 28. offset is
    /// how many of the newest entries are scrolled past.
    /// </summary>
    public class CombatLogAnim : LayerAnim
    {
        /// <summary>
        /// Holds up to 200 entries per buffer. Beyond that the buffer's own overflow rule applies.
        /// </summary>
        private const int BUFFER = 200;
        private const int LINES = 28;
        private const int SHOWN = 3;
    
        private TextAnim[] lines;
        private ImageAnim chatButtonHilite;

        private bool shown;
        private RingBuffer lineBuffer;
        private RingBuffer chatBuffer;
        private bool chatShown;
        private int offset;
        
        public CombatLogAnim() : base("CombatLogAnim", 
                                      Singletons.RETINA ? -840 : -860,
                                      70, LayerType.Point, Align.Bottom)
        {
            setZOffset(0.5f);

            // Init max number of lines
            lines = new TextAnim[LINES];
            for (int i = 0; i < LINES; i++)
            {
                // Line 0 is the top and line 27 the bottom, 36 pixels apart.
                lines[i] = new TextAnim("TextAnim" + i, 0, (LINES - i - 1) * 36,
                    	                null, FontDefines.DEFAULT_FONT, 30, Align.BottomLeft);
                                        
		        lines[i].setVisible(i >= 25);
                lines[i].setTextColors(ColorDefines.TEXT_COLORS);
                addChild(lines[i]);
            }
            
            // Init chat fade
            lines[25].setOpacity(0.3f);
            lines[26].setOpacity(0.5f);

            // Create log buffers
            lineBuffer = new RingBuffer(BUFFER);
            chatBuffer = new RingBuffer(BUFFER);

            // Create local chat button highlite
            chatButtonHilite = new ImageAnim("MobileHilite", "rogue/images/interface/chatButtonHilite",
                                             0, 0, Align.BottomLeft);
            chatButtonHilite.setVisible(false);
            addChild(chatButtonHilite);
        }

        public bool isHistoryShown()
        {
            return shown;
        }
        
        public bool isChatShown()
        {
            return chatShown;
        }

        public bool isLineBufferFull()
        {
            return lineBuffer.isFull();
        }

        public void setChatButtonHilite(bool visible)
        {
            chatButtonHilite.setVisible(visible);
        }

        public void println(string str, bool chat = false)
        {
            // Buffer message
            lineBuffer.addObject(str);
            
            // Buffer chat message, too
            if (chat)
            {
                chatBuffer.addObject(str);
            }

            // Update anims
            updateAnims();
        }

        /// <summary>
        /// Replaces the newest entry, for example a repeated message. It is only redrawn at once if
        /// the view is at the bottom. Chat entries are left alone.
        /// </summary>
        public void reprintln(string str)
        {
            // Buffer message
            lineBuffer.setLastObject(str);
            
            // Update anims
            if (offset == 0)
            {
                lines[lines.Length-1].setText(str, 0);
            }
        }

        /// <summary>
        /// Only the combat buffer is emptied. Chat history stays and shows again when chat is
        /// toggled.
        /// </summary>
        public void clear()
        {
            // Reset offsets
            offset = 0;

            // Remove all buffered data
            lineBuffer.removeAll();

            // Clear lines
            for (int i = 0; i < lines.Length; i++)
            {
                lines[i].setText(null, 0);
            }
        }

        public void showHistory()
        {
            if (!shown)
            {
                // Show first 25 lines
                shown = true;
                for (int i = 0; i < LINES - 3; i++)
                {
                    lines[i].setVisible(true);
                }
                
                // Unfade third line from bottom
                lines[25].setOpacity(1);

                // Unfade second line from bottom
                lines[26].setOpacity(1);
                    
                // Fade town window
                Singletons.townWindow.setOpacity(0.1f);
            }
        }

        public void hideHistory()
        {
            if (shown)
            {
                // Hide first 25 lines
                shown = false;
                for (int i = 0; i < LINES - 3; i++)
                {
                    lines[i].setVisible(false);
                }
                
                // Fade third line from bottom
                lines[25].setOpacity(0.3f);

                // Fade second line from bottom
                lines[26].setOpacity(0.5f);
                
                // Unfade town window
                Singletons.townWindow.setOpacity(1);
            }
        }

        public void handleHomeKey()
        {
            // Make sure we have data to scroll thru
            if ((chatShown ? chatBuffer : lineBuffer).getSize() > LINES + offset)
            {
                // Set offset
                offset = (chatShown ? chatBuffer : lineBuffer).getSize() - LINES;

                // Set text
                updateAnims();
            }
        }

        public void handleEndKey()
        {
            // Make sure we aren't at the end
            if (offset > 0)
            {
                // Set offset
                offset = 0;

                // Set text
                updateAnims();
            }
        }

        public void handleKeyUp()
        {
            // Make sure we have data to scroll thru
            if ((chatShown ? chatBuffer : lineBuffer).getSize() > LINES + offset)
            {
                // Increment offset
                offset++;

                // Set text
                updateAnims();
            }
        }

        public void handleKeyDown()
        {
            // Make sure we aren't at the end
            if (offset > 0)
            {
                // Decrement offset
                offset--;

                // Set text
                updateAnims();
            }
        }

        public void handlePageUp()
        {
            // Make sure we have data to scroll thru
            if ((chatShown ? chatBuffer : lineBuffer).getSize() > LINES + offset)
            {
                // Make sure we don't scroll past the last page
                if (LINES + offset + 25 > (chatShown ? chatBuffer : lineBuffer).getSize())
                {
                    // Set offset to page boundary
                    offset = (chatShown ? chatBuffer : lineBuffer).getSize() - LINES;
                }
                else
                {
                    // Increment offset
                    offset += 25;
                }

                // Set text
                updateAnims();
            }
        }

        public void handlePageDown()
        {
            // Make sure we aren't at the end
            if (offset > 0)
            {
                // Make sure we don't scroll past the last page
                if (offset - 25 < 0)
                {
                    // Set offset to page boundary
                    offset = 0;
                }
                else
                {
                    // Decrement offset
                    offset -= 25;
                }

                // Set text
                updateAnims();
            }
        }

        /// <summary>
        /// Chat view always opens the full history and scrolls to the newest. Leaving it collapses
        /// back to three lines.
        /// </summary>
        public void handleToggleKey()
        {
            // Toggle chat
            chatShown = !chatShown;

            // Clear offset
            offset = 0;

            // Toggle history
            if (chatShown) 
            {
                showHistory();
            }
            else
            {
                hideHistory();
            }

            // Redraw
            updateAnims();
        }

        private void updateAnims()
        {
            if (chatShown)
            {
                // Set all lines with chat data
                for (int i = 0; i < lines.Length; i++)
                {
                    // Fills from the bottom up. Line 27 gets the entry offset back from the
                    // newest. Positions with no entry get whatever getLastObject returns.
                    lines[lines.Length - 1 - i].setText((string)chatBuffer.getLastObject(offset + i), 0);
                }
            }
            else
            {
                // Set all lines with log data
                for (int i = 0; i < lines.Length; i++)
                {
                    lines[lines.Length - 1 - i].setText((string)lineBuffer.getLastObject(offset + i), 0);
                }
            }
        }
    }
}
