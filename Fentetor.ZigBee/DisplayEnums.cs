namespace Fentetor.ZigBee
{
    /// <summary>
    /// Identifier for display commands.
    /// </summary>
    public enum Display_Id : byte
    {
        /// <summary>
        /// Get firmware version
        /// </summary>
        Fw_Req = 0x01,
        /// <summary>
        /// Firmware version response
        /// </summary>
        Fw_Rsp,
        /// <summary>
        /// Resets the display
        /// </summary>
        Reset,
        /// <summary>
        /// Requests the status (power, backlight, inverted) of the display.
        /// </summary>
        Status_Req,
        /// <summary>
        /// Displays the status (power, backlight, inverted) of the display.
        /// </summary>
        Status_Rsp,
        /// <summary>
        /// Set or clear the entire display.
        /// </summary>
        Set_Clear,
        /// <summary>
        /// Requests the states of the Aux LEDs.
        /// </summary>
        Leds_Req,
        /// <summary>
        /// The states of the Aux LEDs.
        /// </summary>
        Leds_Rsp,
        /// <summary>
        /// Sets the individual states of the Aux LEDs.
        /// </summary>
        Leds_Set,
        /// <summary>
        /// Requests the states of the Aux SWs.
        /// </summary>
        Switches_Req,
        /// <summary>
        /// Contains the states of the Aux SWs.
        /// </summary>
        Switches_Rsp,
        /// <summary>
        /// Sets the backlight.
        /// </summary>
        Backlight_Set,
        /// <summary>
        /// Enters normal mode (vs. low power mode).
        /// </summary>
        Power_Mode,
        /// <summary>
        /// Sets the display orientation.
        /// </summary>
        Invert_Set,
        /// <summary>
        /// Moves the LCD controller cursor to a new position (Future)
        /// </summary>
        Cursor_Go_To,
        /// <summary>
        /// Turns the display on or off.
        /// </summary>
        Display_Set,
        /// <summary>
        /// Writes an 8 horizontal-pixel wide and up to 9 vertical-pixel high
        /// tile of data to an address pointed to by the display's internal cursor.
        /// </summary>
        Write_Tile = 0x12,
        /// <summary>
        /// Moves the display's internal cursor to the specified X and Y location
        /// and writes an 8 horizontal-pixel wide and up to 9 vertical-pixel high
        /// tile of data to it.
        /// </summary>
        Wriye_Tile_XY,
        /// <summary>
        /// Requests the contrast setting of the display.
        /// </summary>
        Contrast_Req = 0x16,
        /// <summary>
        /// Contains the contrast of the display.
        /// </summary>
        Contrast_Rsp,
        /// <summary>
        /// Sets the contrast of the display.
        /// </summary>
        Contrast_Set
    }

    /// <summary>
    /// Bit Map for the Status of ZigBee Display.
    /// </summary>
    public enum Status_Bits : byte
    {
        /// <summary>
        /// Display has power.
        /// </summary>
        Pow_Con_Ena = 0x01,
        /// <summary>
        /// Battery is low.
        /// </summary>
        Batt_Low = 0x02,
        /// <summary>
        /// Clear = normal mode Set = inverted mode.
        /// </summary>
        Disp_Inv = 0x04,
        /// <summary>
        /// Clear = backlight off Set = backlight on.
        /// </summary>
        Back_On = 0x08,
        /// <summary>
        /// Clear = display off Set = display on.
        /// </summary>
        Disp_On = 0x10,
        /// <summary>
        /// Watchdog expired, display initialized.
        /// </summary>
        Watc_Exp = 0x40,
        /// <summary>
        /// The last command had an error.
        /// </summary>
        Last_Cmd_Err = 0x80
    }

    /// <summary>
    /// Status Request in the Request Response Frame (RRF.)
    /// </summary>
    public enum Status_Req : byte
    {
        /// <summary>
        /// No status is required.
        /// </summary>
        No_Status_Rsp_Req = 0x00,
        /// <summary>
        /// Status is required.
        /// </summary>
        Status_Rsp_Req = 0x80
    }
    
    /// <summary>
    /// A color
    /// </summary>
    public enum Colour : int
    {
        /// <summary>
        /// Black is 0 and White is 1, so a colour can be cast straight to a single pixel bit;
        /// adding a member beyond 1 would no longer fit one bit.
        /// </summary>
        Black = 0,
        White = 1,
    }

    /// <summary>
    /// Horizontal placement for text or drawing: the first three values give only a horizontal
    /// position, and the remaining six pair a vertical edge with a horizontal position.
    /// </summary>
    public enum Align : int
    {
        Left = 0,
        Center = 1,
        Right = 2,
        /// <summary>
        /// From here on the values run top row first, then bottom row, each as left, centre, right,
        /// so value minus 3 divided by 3 gives the row and value modulo 3 gives the column.
        /// </summary>
        Top_Left = 3,
        Top_Center = 4,
        Top_Right = 5,
        Bottom_Left = 6,
        Bottom_Center = 7,
        Bottom_Right = 8,
    }

    /// <summary>
    /// Screen region to act on; halves come first, then quarters, then the whole screen.
    /// </summary>
    public enum Area : int
    {
        /// <summary>
        /// Halves are paired left/right and then up/bottom, so an even value is the first side of
        /// each pair.
        /// </summary>
        Half_Left = 0,
        Half_Right = 1,
        Half_Up = 2,
        Half_Bottom = 3,
        /// <summary>
        /// Quarters are ordered top row then bottom row, left before right, matching the corner
        /// order in Align.
        /// </summary>
        Top_Left = 4,
        Top_Right = 5,
        Bottom_Left = 6,
        Bottom_Right = 7,
        /// <summary>
        /// All is the largest value, 8, so a range check of 0 to 8 covers every member.
        /// </summary>
        All = 8,
    }
}
