/*
 * Refreshes the Output page grid of the Presenter view model from the device parameter tree for
 * the selected station and unit. When monitoring is on, it first bulk-reads two register ranges
 * and switches the port to buffered mode. It then walks every visible Output parameter, writing
 * Channel_Selector 0 to 7 before each per-channel read so that one parameter fills eight column
 * values. Enable flags come first from the extension types of the station or its matching unit and
 * then from a control-mode lock, and values are formatted by parameter type. Monitoring ends by
 * putting the port back online, and every refresh ends with a forced garbage collection.
 */
using System.Windows;
using FENVELIX.Models;
using BelneNex.GenICam;
using DtmGenApiDotNet;
using System.ComponentModel;
using System;
using Microsoft.Win32;
using System.Windows.Controls;

namespace FENVELIX.ViewModels
{
    public partial class Presenter : ObservableObject
    {
        /// <summary>
        /// Requires OutputParameterItems to hold one row per visible Output parameter, in tree
        /// order. Integer and float parameters need GeneralParameterType2 rows and enum parameters
        /// need GeneralParameterType1 rows.
        /// </summary>
        public void UpdateOutputPageControllerContent()
        {
            // When monitoring is off, the port's mode is left unchanged for the whole refresh.
            if (MonitorStatus)
            {
                // Each read covers ReadLength registers at SelectedStation2 * 4096 + i. For
                // SelectedStation2 = 2, the first chunk starts at 8192 + 0x00C8 = 8392. Reads
                // continue while i is below 0x0149, so the last chunk can extend past 0x0148 when
                // the 129-register span is not a multiple of ReadLength.
                for (int i = 0x00C8; i < 0x0149; i += ReadLength)
                    myPort.MultiRead(SelectedStation2 * 4096 + i, ReadLength);
                // The second block spans 0x0228 to 0x0247, which is 32 registers, under the same
                // per-unit offset.
                for (int i = 0x0228; i < 0x0248; i += ReadLength)
                    myPort.MultiRead(SelectedStation2 * 4096 + i, ReadLength);
                // Buffered mode has to be set after both blocks are read, or the per-channel reads
                // would still go to the device.
                myPort.ConnectMode = DtmGenApiDotNet.ConnectMode.Buffered;
            }

            // The tree order of these parameters drives both the visibility filter and the row
            // index g.
            var outputParameters = myPort.Category["Output"].Parameters;
            // g indexes OutputParameterItems and differs from f because invisible parameters have
            // no row.
            int g = 0;
            // A station with this ModBusID must exist, because stationIndex is used directly as a
            // list index below.
            int stationIndex = _device.dt_model.FindIndex(x => x.ModBusID == SelectedStation);
            // Searches the station's unit list for a DTM_N whose CanBusID equals SelectedStation2.
            // A result of -1 means no such unit, and the extension types are then taken from the
            // station itself.
            int unitIndex = ((DTM)_device.dt_model[stationIndex]).m_list.FindIndex(x => x.CanBusID == SelectedStation2 && x is DTM_N);
            // analogA covers channels 1 to 4 (extension slot A) and analogB covers channels 5 to 8
            // (slot B); only extension types 3 and 4 enable the analog output limits.
            bool analogA = false;
            bool analogB = false;
            if (unitIndex == -1)
            {
                if (((DTM)_device.dt_model[stationIndex]).ExtendTypeA == 3 || ((DTM)_device.dt_model[stationIndex]).ExtendTypeA == 4)
                    analogA = true;
                if (((DTM)_device.dt_model[stationIndex]).ExtendTypeB == 3 || ((DTM)_device.dt_model[stationIndex]).ExtendTypeB == 4)
                    analogB = true;
            }
            else
            {
                // Applies the same test to the matched unit's own extension slots instead of the
                // station's.
                if (((DTM_N)((DTM)_device.dt_model[stationIndex]).m_list[unitIndex]).ExtendTypeA == 3 || ((DTM_N)((DTM)_device.dt_model[stationIndex]).m_list[unitIndex]).ExtendTypeA == 4)
                    analogA = true;
                if (((DTM_N)((DTM)_device.dt_model[stationIndex]).m_list[unitIndex]).ExtendTypeB == 3 || ((DTM_N)((DTM)_device.dt_model[stationIndex]).m_list[unitIndex]).ExtendTypeB == 4)
                    analogB = true;
            }

            for (int f = 0; f < outputParameters.Count; f++)
            {
                // Invisible parameters are skipped entirely, and g is not advanced for them.
                if (outputParameters[f].Visibility != DtGenVisibility.Invisible)
                {
                    // The analog limit rows are reset from analogA/analogB on every refresh, before
                    // the per-channel lock below can switch individual channels off again.
                    if (outputParameters[f].Name == "Analog_OUT1_min" || outputParameters[f].Name == "Analog_OUT1_max")
                    {
                        ((GeneralParameterType2)OutputParameterItems[g]).Ch1_IsEnabled = analogA;
                        ((GeneralParameterType2)OutputParameterItems[g]).Ch2_IsEnabled = analogA;
                        ((GeneralParameterType2)OutputParameterItems[g]).Ch3_IsEnabled = analogA;
                        ((GeneralParameterType2)OutputParameterItems[g]).Ch4_IsEnabled = analogA;
                        ((GeneralParameterType2)OutputParameterItems[g]).Ch5_IsEnabled = analogB;
                        ((GeneralParameterType2)OutputParameterItems[g]).Ch6_IsEnabled = analogB;
                        ((GeneralParameterType2)OutputParameterItems[g]).Ch7_IsEnabled = analogB;
                        ((GeneralParameterType2)OutputParameterItems[g]).Ch8_IsEnabled = analogB;
                    }

                    // Writing Channel_Selector picks the channel that the following reads of
                    // Control_mode, Auto_Manual_mode and the parameter value refer to. Selector 0
                    // maps to Ch1, and so on up to selector 7 for Ch8.
                    myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                    if (Is_In_pSelectedGroup6(outputParameters[f].Name))
                    {
                        // For a parameter that Is_In_pSelectedGroup6 accepts, a channel with
                        // Control_mode 1 and Auto_Manual_mode 0 has its cell disabled. This lock
                        // only clears flags; when the condition fails, the cell keeps whatever
                        // state it already had.
                        if (myPort.Enum["Control_mode"].ValueInt32 == 1 && myPort.Enum["Auto_Manual_mode"].ValueInt32 == 0)
                            OutputParameterItems[g].Ch1_IsEnabled = false;
                    }

                    myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                    if (Is_In_pSelectedGroup6(outputParameters[f].Name))
                    {
                        if (myPort.Enum["Control_mode"].ValueInt32 == 1 && myPort.Enum["Auto_Manual_mode"].ValueInt32 == 0)
                            OutputParameterItems[g].Ch2_IsEnabled = false;
                    }

                    myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                    if (Is_In_pSelectedGroup6(outputParameters[f].Name))
                    {
                        if (myPort.Enum["Control_mode"].ValueInt32 == 1 && myPort.Enum["Auto_Manual_mode"].ValueInt32 == 0)
                            OutputParameterItems[g].Ch3_IsEnabled = false;
                    }

                    myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                    if (Is_In_pSelectedGroup6(outputParameters[f].Name))
                    {
                        if (myPort.Enum["Control_mode"].ValueInt32 == 1 && myPort.Enum["Auto_Manual_mode"].ValueInt32 == 0)
                            OutputParameterItems[g].Ch4_IsEnabled = false;
                    }

                    myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                    if (Is_In_pSelectedGroup6(outputParameters[f].Name))
                    {
                        if (myPort.Enum["Control_mode"].ValueInt32 == 1 && myPort.Enum["Auto_Manual_mode"].ValueInt32 == 0)
                            OutputParameterItems[g].Ch5_IsEnabled = false;
                    }

                    myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                    if (Is_In_pSelectedGroup6(outputParameters[f].Name))
                    {
                        if (myPort.Enum["Control_mode"].ValueInt32 == 1 && myPort.Enum["Auto_Manual_mode"].ValueInt32 == 0)
                            OutputParameterItems[g].Ch6_IsEnabled = false;
                    }

                    myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                    if (Is_In_pSelectedGroup6(outputParameters[f].Name))
                    {
                        if (myPort.Enum["Control_mode"].ValueInt32 == 1 && myPort.Enum["Auto_Manual_mode"].ValueInt32 == 0)
                            OutputParameterItems[g].Ch7_IsEnabled = false;
                    }

                    myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                    if (Is_In_pSelectedGroup6(outputParameters[f].Name))
                    {
                        if (myPort.Enum["Control_mode"].ValueInt32 == 1 && myPort.Enum["Auto_Manual_mode"].ValueInt32 == 0)
                            OutputParameterItems[g].Ch8_IsEnabled = false;
                    }

                    // Each branch rewrites the selector before every read so that the eight
                    // Channel properties receive per-channel values. The row must be of the type
                    // that its cast expects, or an InvalidCastException is thrown.
                    switch (outputParameters[f].Type)
                    {
                        case DtGenType.Integer:
                            myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                            ((GeneralParameterType2)OutputParameterItems[g]).Channel1 = (outputParameters[f] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                            ((GeneralParameterType2)OutputParameterItems[g]).Channel2 = (outputParameters[f] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                            ((GeneralParameterType2)OutputParameterItems[g]).Channel3 = (outputParameters[f] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                            ((GeneralParameterType2)OutputParameterItems[g]).Channel4 = (outputParameters[f] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                            ((GeneralParameterType2)OutputParameterItems[g]).Channel5 = (outputParameters[f] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                            ((GeneralParameterType2)OutputParameterItems[g]).Channel6 = (outputParameters[f] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                            ((GeneralParameterType2)OutputParameterItems[g]).Channel7 = (outputParameters[f] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                            ((GeneralParameterType2)OutputParameterItems[g]).Channel8 = (outputParameters[f] as DtGenInteger).ValueInt16.ToString();
                            break;

                        // Floats are formatted with one decimal in the current culture, so 12.34
                        // is shown as 12.3 with that culture's decimal separator.
                        case DtGenType.Float:
                            myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                            ((GeneralParameterType2)OutputParameterItems[g]).Channel1 = (outputParameters[f] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                            ((GeneralParameterType2)OutputParameterItems[g]).Channel2 = (outputParameters[f] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                            ((GeneralParameterType2)OutputParameterItems[g]).Channel3 = (outputParameters[f] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                            ((GeneralParameterType2)OutputParameterItems[g]).Channel4 = (outputParameters[f] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                            ((GeneralParameterType2)OutputParameterItems[g]).Channel5 = (outputParameters[f] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                            ((GeneralParameterType2)OutputParameterItems[g]).Channel6 = (outputParameters[f] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                            ((GeneralParameterType2)OutputParameterItems[g]).Channel7 = (outputParameters[f] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                            ((GeneralParameterType2)OutputParameterItems[g]).Channel8 = (outputParameters[f] as DtGenFloat).ValueSingle.ToString("0.0");
                            break;

                        // Enum rows receive the entry's raw numeric value, not a text string.
                        case DtGenType.Enum:
                            myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                            ((GeneralParameterType1)OutputParameterItems[g]).Channel1 = (outputParameters[f] as DtGenEnum).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                            ((GeneralParameterType1)OutputParameterItems[g]).Channel2 = (outputParameters[f] as DtGenEnum).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                            ((GeneralParameterType1)OutputParameterItems[g]).Channel3 = (outputParameters[f] as DtGenEnum).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                            ((GeneralParameterType1)OutputParameterItems[g]).Channel4 = (outputParameters[f] as DtGenEnum).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                            ((GeneralParameterType1)OutputParameterItems[g]).Channel5 = (outputParameters[f] as DtGenEnum).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                            ((GeneralParameterType1)OutputParameterItems[g]).Channel6 = (outputParameters[f] as DtGenEnum).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                            ((GeneralParameterType1)OutputParameterItems[g]).Channel7 = (outputParameters[f] as DtGenEnum).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                            ((GeneralParameterType1)OutputParameterItems[g]).Channel8 = (outputParameters[f] as DtGenEnum).ValueInt16;
                            break;

                        // Any other type leaves the row's values untouched, but g still advances
                        // so later rows stay aligned.
                        default:
                            break;
                    }
                    // Incrementing only here keeps g equal to the number of visible parameters
                    // handled so far.
                    g++;
                }
            }
            // Online mode is restored only on the path that switched to buffered mode.
            // Channel_Selector is left at 7 when the loop ends.
            if (MonitorStatus)
                myPort.ConnectMode = DtmGenApiDotNet.ConnectMode.Online;

            // Requests a full, blocking garbage collection of all generations at the end of every
            // refresh.
            GC.Collect();
        }
    }
}
