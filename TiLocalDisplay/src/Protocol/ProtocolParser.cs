/*
 * Frames and unframes protocol messages in which every symbol is a two-byte unit: SOH, a command
 * token, STX, parameter fields, ETX, a two-byte XOR checksum and EOT. The static BuildCmd
 * assembles an outgoing frame from a ProtocolFunctions value and rows of parameters, and uses
 * GetCheckSum for the trailer. An instance is built from a received buffer: its constructor runs
 * Parse, which checks the framing, sets the function, splits the payload into _params and verifies
 * the checksum, recording any BTException message instead of throwing it. Callers then read
 * IsValid, GetErrorMsg, GetProtocolFunction and GetParams. ExtractUnicodeToken, IndexOfControlChar
 * and GetPrintableString are shared helpers for walking and logging such buffers.
 */
using System;
using System.Collections;
using System.Text;
using calravia.TiLocalDisplay.Generic;
using calravia.TiLocalDisplay.Managers;
using calravia.common.Exceptions;
using calravia.common.utils;

namespace calravia.TiLocalDisplay.Protocol
{
    class ProtocolParser
    {
        #region constants
        const int ERR_OFFSET = 2000;
        /// <summary>
        /// Error code of the BTException that ExtractUnicodeToken throws when a two-byte unit would
        /// run past the end of the buffer, which happens when the buffer has an odd length.
        /// GetPrintableString checks for this code so it can stop early.
        /// </summary>
        public const int NotMultipleCode = 444;
        #endregion

        #region static fields
        /// <summary>
        /// Framing characters, each a two-byte unit whose first byte is zero. Parse,
        /// IndexOfControlChar and GetPrintableString compare whole units, so a match needs both
        /// bytes to be equal.
        /// </summary>
        internal static byte[] SOH = new byte[] { 0x00, 0x01 };
        internal static byte[] STX = new byte[] { 0x00, 0x02 };
        internal static byte[] ETX = new byte[] { 0x00, 0x03 };
        internal static byte[] EOT = new byte[] { 0x00, 0x04 };
        /// <summary>
        /// EOT followed by one extra zero byte: the three-byte ending that Parse accepts when the
        /// last unit is not EOT.
        /// </summary>
        internal static byte[] EOT_WITHRESETBYTE = new byte[] { 0x00, 0x04, 0x00 };
        internal static byte[] RS = new byte[] { 0x00, 0x1e };
        internal static byte[] US = new byte[] { 0x00, 0x1f };
        internal static byte[] ETB = new byte[] { 0x00, 0x17 };

        /// <summary>
        /// Command tokens, two bytes each, that BuildCmd writes after SOH and Parse reads as the
        /// header unit. Mapping to ProtocolFunctions goes through explicit switches, and FWR has no
        /// enum member, so neither method produces or recognises it.
        /// </summary>
        public static byte[] ACK = new byte[] { 0x00, 0x30 };
        public static byte[] NACK = new byte[] { 0x00, 0x31 };
        public static byte[] FWR = new byte[] { 0x00, 0x33 };
        public static byte[] DWC = new byte[] { 0x00, 0x41 };
        public static byte[] DWT = new byte[] { 0x00, 0x42 };
        public static byte[] UPC = new byte[] { 0x00, 0x44 };
        public static byte[] UFW = new byte[] { 0x00, 0xe0 };
        public static byte[] BYE = new byte[] { 0x00, 0x46 };
        public static byte[] DWE = new byte[] { 0x00, 0x50 };
        public static byte[] PR = new byte[] { 0x00, 0x35 };
        public static byte[] UPM = new byte[] { 0x00, 0x43 };
        public static byte[] DWM = new byte[] { 0x00, 0x40 };
        public static byte[] UPT = new byte[] { 0x00, 0x45 };
        /// <summary>
        /// Five raw bytes that form the whole RESET frame: BuildCmd emits them without SOH, STX,
        /// parameters, ETX, checksum or EOT.
        /// </summary>
        public static byte[] RESET = new byte[] { 0x0f, 0x0f, 0x00, 0x00, 0x04 };

        /// <summary>
        /// Two-unit values for a disabled or enabled setting; they have the same bytes as ACK and
        /// NACK.
        /// </summary>
        public static byte[] cnfDisabled = new byte[] { 0x00, 0x30 };
        public static byte[] cnfEnabled = new byte[] { 0x00, 0x31 };

        /// <summary>
        /// Configuration entry identifiers, each made of four two-byte units (eight bytes) with
        /// zero first bytes. They are public values for callers to place in parameter rows and are
        /// not referenced inside this class.
        /// </summary>
        public static byte[] cnfId_CF1 = new byte[] { 0x00, 0x30, 0x00, 0x30, 0x00, 0x30, 0x00, 0x30 };
        public static byte[] cnfId_CF2 = new byte[] { 0x00, 0x30, 0x00, 0x30, 0x00, 0x30, 0x00, 0x31 };
        public static byte[] cnfId_CF3 = new byte[] { 0x00, 0x30, 0x00, 0x30, 0x00, 0x30, 0x00, 0x32 };
        public static byte[] cnfId_Contrasto = new byte[] { 0x00, 0x30, 0x00, 0x31, 0x00, 0x30, 0x00, 0x30 };
        public static byte[] cnfId_Illuminazione = new byte[] { 0x00, 0x30, 0x00, 0x31, 0x00, 0x30, 0x00, 0x31 };
        public static byte[] cnfId_Lingua = new byte[] { 0x00, 0x30, 0x00, 0x31, 0x00, 0x30, 0x00, 0x32 };
        public static byte[] cnfId_PulsantePrimoScenario = new byte[] { 0x00, 0x31, 0x00, 0x30, 0x00, 0x30, 0x00, 0x30 };
        public static byte[] cnfId_IconaPrimoScenario = new byte[] { 0x00, 0x31, 0x00, 0x30, 0x00, 0x30, 0x00, 0x31 };
        public static byte[] cnfId_PulsanteSecondoScenario = new byte[] { 0x00, 0x31, 0x00, 0x30, 0x00, 0x30, 0x00, 0x32 };
        public static byte[] cnfId_IconaSecondoScenario = new byte[] { 0x00, 0x31, 0x00, 0x30, 0x00, 0x30, 0x00, 0x33 };
        public static byte[] cnfId_PulsanteTerzoScenario = new byte[] { 0x00, 0x31, 0x00, 0x30, 0x00, 0x30, 0x00, 0x34 };
        public static byte[] cnfId_IconaTerzoScenario = new byte[] { 0x00, 0x31, 0x00, 0x30, 0x00, 0x30, 0x00, 0x35 };
        public static byte[] cnfId_PulsanteQuartoScenario = new byte[] { 0x00, 0x31, 0x00, 0x30, 0x00, 0x30, 0x00, 0x36 };
        public static byte[] cnfId_IconaQuartoScenario = new byte[] { 0x00, 0x31, 0x00, 0x30, 0x00, 0x30, 0x00, 0x37 };
        public static byte[] cnfId_Tipo = new byte[] { 0x00, 0x32, 0x00, 0x30, 0x00, 0x30, 0x00, 0x30 };
        public static byte[] cnfId_NumeroScenari_Or_NumeroAttuatori = new byte[] { 0x00, 0x32, 0x00, 0x30, 0x00, 0x30, 0x00, 0x31 };
        public static byte[] cnfId_OrologioMaster = new byte[] { 0x00, 0x32, 0x00, 0x30, 0x00, 0x30, 0x00, 0x33 };
        public static byte[] cnfId_Tone = new byte[] { 0x00, 0x32, 0x00, 0x30, 0x00, 0x30, 0x00, 0x34 };
        public static byte[] cnfId_A = new byte[] { 0x00, 0x32, 0x00, 0x30, 0x00, 0x30, 0x00, 0x35 };
        public static byte[] cnfId_PF = new byte[] { 0x00, 0x32, 0x00, 0x30, 0x00, 0x30, 0x00, 0x36 };
        public static byte[] cnfId_N = new byte[] { 0x00, 0x32, 0x00, 0x30, 0x00, 0x30, 0x00, 0x37 };
        public static byte[] cnfId_S = new byte[] { 0x00, 0x32, 0x00, 0x30, 0x00, 0x30, 0x00, 0x38 };
        public static byte[] cnfId_Data_Ora_OraSveglia = new byte[] { 0x00, 0x32, 0x00, 0x33, 0x00, 0x30, 0x00, 0x30 };
        public static byte[] cnfId_ScenEvoluti_NomeScenario1 = new byte[] { 0x00, 0x31, 0x00, 0x32, 0x00, 0x31, 0x00, 0x30 };
        public static byte[] cnfId_ScenEvoluti_NomeScenario2 = new byte[] { 0x00, 0x31, 0x00, 0x32, 0x00, 0x31, 0x00, 0x31 };
        public static byte[] cnfId_ScenEvoluti_NomeScenario3 = new byte[] { 0x00, 0x31, 0x00, 0x32, 0x00, 0x31, 0x00, 0x32 };
        public static byte[] cnfId_ScenEvoluti_NomeScenario4 = new byte[] { 0x00, 0x31, 0x00, 0x32, 0x00, 0x31, 0x00, 0x33 };
        public static byte[] cnfId_ScenEvoluti_NomeScenario5 = new byte[] { 0x00, 0x31, 0x00, 0x32, 0x00, 0x31, 0x00, 0x34 };
        public static byte[] cnfId_ScenEvoluti_NomeScenario6 = new byte[] { 0x00, 0x31, 0x00, 0x32, 0x00, 0x31, 0x00, 0x35 };
        public static byte[] cnfId_Scen_PulsanteXScenario1 = new byte[] { 0x00, 0x32, 0x00, 0x31, 0x00, 0x30, 0x00, 0x30 };
        public static byte[] cnfId_Scen_Ora_Abil_Cond1 = new byte[] { 0x00, 0x32, 0x00, 0x33, 0x00, 0x31, 0x00, 0x30 };
        public static byte[] cnfId_Scen_PulsanteXScenario2 = new byte[] { 0x00, 0x32, 0x00, 0x31, 0x00, 0x30, 0x00, 0x31 };
        public static byte[] cnfId_Scen_Ora_Abil_Cond2 = new byte[] { 0x00, 0x32, 0x00, 0x33, 0x00, 0x31, 0x00, 0x31 };
        public static byte[] cnfId_Scen_PulsanteXScenario3 = new byte[] { 0x00, 0x32, 0x00, 0x31, 0x00, 0x30, 0x00, 0x32 };
        public static byte[] cnfId_Scen_Ora_Abil_Cond3 = new byte[] { 0x00, 0x32, 0x00, 0x33, 0x00, 0x31, 0x00, 0x32 };
        public static byte[] cnfId_Scen_PulsanteXScenario4 = new byte[] { 0x00, 0x32, 0x00, 0x31, 0x00, 0x30, 0x00, 0x33 };
        public static byte[] cnfId_Scen_Ora_Abil_Cond4 = new byte[] { 0x00, 0x32, 0x00, 0x33, 0x00, 0x31, 0x00, 0x33 };
        public static byte[] cnfId_Scen_PulsanteXScenario5 = new byte[] { 0x00, 0x32, 0x00, 0x31, 0x00, 0x30, 0x00, 0x34 };
        public static byte[] cnfId_Scen_Ora_Abil_Cond5 = new byte[] { 0x00, 0x32, 0x00, 0x33, 0x00, 0x31, 0x00, 0x34 };
        public static byte[] cnfId_Scen_PulsanteXScenario6 = new byte[] { 0x00, 0x32, 0x00, 0x31, 0x00, 0x30, 0x00, 0x35 };
        public static byte[] cnfId_Scen_Ora_Abil_Cond6 = new byte[] { 0x00, 0x32, 0x00, 0x33, 0x00, 0x31, 0x00, 0x35 };
        public static byte[] cnfId_Scen_NomeScenario1 = new byte[] { 0x00, 0x31, 0x00, 0x31, 0x00, 0x30, 0x00, 0x30 };
        public static byte[] cnfId_Scen_NomeScenario2 = new byte[] { 0x00, 0x31, 0x00, 0x31, 0x00, 0x30, 0x00, 0x31 };
        public static byte[] cnfId_Scen_NomeScenario3 = new byte[] { 0x00, 0x31, 0x00, 0x31, 0x00, 0x30, 0x00, 0x32 };
        public static byte[] cnfId_Scen_NomeScenario4 = new byte[] { 0x00, 0x31, 0x00, 0x31, 0x00, 0x30, 0x00, 0x33 };
        public static byte[] cnfId_ScenAtt_A1 = new byte[] { 0x00, 0x32, 0x00, 0x32, 0x00, 0x30, 0x00, 0x30 };
        public static byte[] cnfId_ScenAtt_PL1 = new byte[] { 0x00, 0x32, 0x00, 0x32, 0x00, 0x30, 0x00, 0x31 };
        public static byte[] cnfId_ScenAtt_TAtt_Abil_Cond_Durata1 = new byte[] { 0x00, 0x32, 0x00, 0x33, 0x00, 0x30, 0x00, 0x30 };
        public static byte[] cnfId_ScenAtt_A2 = new byte[] { 0x00, 0x32, 0x00, 0x32, 0x00, 0x30, 0x00, 0x36 };
        public static byte[] cnfId_ScenAtt_PL2 = new byte[] { 0x00, 0x32, 0x00, 0x32, 0x00, 0x30, 0x00, 0x37 };
        public static byte[] cnfId_ScenAtt_TAtt_Abil_Cond_Durata2 = new byte[] { 0x00, 0x32, 0x00, 0x33, 0x00, 0x30, 0x00, 0x31 };
        public static byte[] cnfId_ScenAtt_A3 = new byte[] { 0x00, 0x32, 0x00, 0x32, 0x00, 0x31, 0x00, 0x32 };
        public static byte[] cnfId_ScenAtt_PL3 = new byte[] { 0x00, 0x32, 0x00, 0x32, 0x00, 0x31, 0x00, 0x33 };
        public static byte[] cnfId_ScenAtt_TAtt_Abil_Cond_Durata3 = new byte[] { 0x00, 0x32, 0x00, 0x33, 0x00, 0x30, 0x00, 0x32 };
        public static byte[] cnfId_ScenAtt_A4 = new byte[] { 0x00, 0x32, 0x00, 0x32, 0x00, 0x31, 0x00, 0x38 };
        public static byte[] cnfId_ScenAtt_PL4 = new byte[] { 0x00, 0x32, 0x00, 0x32, 0x00, 0x31, 0x00, 0x39 };
        public static byte[] cnfId_ScenAtt_TAtt_Abil_Cond_Durata4 = new byte[] { 0x00, 0x32, 0x00, 0x33, 0x00, 0x30, 0x00, 0x33 };
        public static byte[] cnfId_ScenAtt_A5 = new byte[] { 0x00, 0x32, 0x00, 0x32, 0x00, 0x32, 0x00, 0x34 };
        public static byte[] cnfId_ScenAtt_PL5 = new byte[] { 0x00, 0x32, 0x00, 0x32, 0x00, 0x32, 0x00, 0x35 };
        public static byte[] cnfId_ScenAtt_TAtt_Abil_Cond_Durata5 = new byte[] { 0x00, 0x32, 0x00, 0x33, 0x00, 0x30, 0x00, 0x34 };
        public static byte[] cnfId_ScenAtt_A6 = new byte[] { 0x00, 0x32, 0x00, 0x32, 0x00, 0x33, 0x00, 0x30 };
        public static byte[] cnfId_ScenAtt_PL6 = new byte[] { 0x00, 0x32, 0x00, 0x32, 0x00, 0x33, 0x00, 0x31 };
        public static byte[] cnfId_ScenAtt_TAtt_Abil_Cond_Durata6 = new byte[] { 0x00, 0x32, 0x00, 0x33, 0x00, 0x30, 0x00, 0x35 };
        public static byte[] cnfId_Fancoil = new byte[] { 0x00, 0x33, 0x00, 0x30, 0x00, 0x30, 0x00, 0x30 };
        public static byte[] cnfId_Sla = new byte[] { 0x00, 0x33, 0x00, 0x30, 0x00, 0x30, 0x00, 0x33 };
        public static byte[] cnfId_NumeroSorgenti = new byte[] { 0x00, 0x34, 0x00, 0x30, 0x00, 0x30, 0x00, 0x30 };
        public static byte[] cnfId_SorgentePredefinita = new byte[] { 0x00, 0x34, 0x00, 0x30, 0x00, 0x30, 0x00, 0x31 };
        public static byte[] cnfId_TipoSorgente1 = new byte[] { 0x00, 0x34, 0x00, 0x30, 0x00, 0x30, 0x00, 0x33 };
        public static byte[] cnfId_TipoSorgente2 = new byte[] { 0x00, 0x34, 0x00, 0x30, 0x00, 0x30, 0x00, 0x35 };
        public static byte[] cnfId_TipoSorgente3 = new byte[] { 0x00, 0x34, 0x00, 0x30, 0x00, 0x30, 0x00, 0x37 };
        public static byte[] cnfId_TipoSorgente4 = new byte[] { 0x00, 0x34, 0x00, 0x30, 0x00, 0x30, 0x00, 0x39 };

        #endregion

        #region private members
        /// <summary>
        /// Message of the BTException caught while parsing; it stays empty when the buffer was null
        /// or parsing succeeded.
        /// </summary>
        private readonly string _errMsg = "";
        /// <summary>
        /// Set to true only when Parse returns without throwing, which includes its early return
        /// for ACK.
        /// </summary>
        private readonly bool _msgOK;

        // lista di parametri per ogni singola richiesta
        private string[][] _params;

        // funzione di protocollo contenuta nell'header
        private ProtocolFunctions _function = ProtocolFunctions.undefined;        

        #endregion

        #region public enums
        /// <summary>
        /// undefined is -1, so the real commands start at 0. Parse leaves _function at undefined if
        /// it throws before reading the header, and BuildCmd throws in its default branch for
        /// undefined.
        /// </summary>
        public enum ProtocolFunctions
        {
            undefined = -1,
            ACK,
            NACK,
            DWC,
            DWT,
            UPC,
            UFW,
            BYE,
            DWE,
            PR,
            UPM,
            DWM,
            UPT,
			RESET

        } ;
        /// <summary>
        /// Control characters that IndexOfControlChar can search for; no byte pattern is mapped for
        /// undefined.
        /// </summary>
        public enum ProtocolControlChar
        {
            undefined = -1,
            SOH,
            STX,
            ETX,
            EOT,
            RS,
            US,
            ETB
        } ;
        #endregion

        #region construct/destruct
        /// <summary>
        /// Parses on construction and never rethrows a BTException: success sets _msgOK, and
        /// failure keeps the message in _errMsg. A null buffer gives an invalid parser with an
        /// empty error message and an undefined function. Exceptions of other types are not caught
        /// here.
        /// </summary>
        public ProtocolParser(byte[] buffer)
        {
            _msgOK = false;
            if (buffer == null) return;

            try
            {
                Parse(buffer);
                // Assigned after Parse, so any throw inside Parse leaves _msgOK false.
                _msgOK = true;
            }
            catch (BTException ex)
            {
                _errMsg = ex.Message;
            }
        }
        #endregion

        #region public API
        /// <summary>
        /// params: array di liste oggetti
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static byte[] BuildCmd(ProtocolFunctions cmd)
        {
            return BuildCmd(cmd, null);
        }
        /// <summary>
        /// Writes SOH, the command token, STX, the parameter section, ETX, the checksum and EOT
        /// into a 1024-byte scratch buffer, then returns a copy trimmed to the written length. For
        /// ACK with no parameters the result is 00 01 00 30 00 02 00 03 00 30 00 04: the checksum
        /// is the XOR of 01, 30, 02 and 03, which is 30.
        /// </summary>
        public static byte[] BuildCmd(ProtocolFunctions cmd, object[][] parameters)
        {
            byte[] cmdToken = null;
            bool skipHeaderAndFooter = false;
            // Maps the enum to its wire token. Only RESET turns off the framing.
            switch (cmd)
            {
                case ProtocolFunctions.ACK: cmdToken = ACK;
                    break;
                case ProtocolFunctions.NACK: cmdToken = NACK;
                    break;
                case ProtocolFunctions.BYE: cmdToken = BYE;
                    break;
                case ProtocolFunctions.DWC: cmdToken = DWC;
                    break;
                case ProtocolFunctions.UPC: cmdToken = UPC;
                    break;
                case ProtocolFunctions.UPT: cmdToken = UPT;
                    break;
                case ProtocolFunctions.UFW: cmdToken = UFW;
                    break;
                case ProtocolFunctions.DWT: cmdToken = DWT;
                    break;
                case ProtocolFunctions.DWE: cmdToken = DWE;
                    break;
                case ProtocolFunctions.PR: cmdToken = PR;
                    break;
                case ProtocolFunctions.UPM: cmdToken = UPM;
                    break;
                case ProtocolFunctions.DWM: cmdToken = DWM;
                    break;
                // RESET is sent bare, so any parameters passed with it are ignored too.
                case ProtocolFunctions.RESET:
                    skipHeaderAndFooter = true;
                    cmdToken = RESET;
                    break;
                default: 
                    throw new BTException(2001, GenericUtility.RM.GetString("unsupportedOp", GetPrintableString(cmdToken) ));
            }

            // dataIdx is passed by reference to each CopyIntoBuffer call and is later used as the
            // frame length, both for the checksum and for the final copy.
            byte[] buffer = new byte[1024];
            int dataIdx = 0;
            byte[] toAdd;
            if (!skipHeaderAndFooter)
            {
                toAdd = SOH;
                ProtocolUtility.CopyIntoBuffer(ref buffer, toAdd, ref dataIdx);
            }
  
            toAdd = cmdToken;
            ProtocolUtility.CopyIntoBuffer(ref buffer, toAdd, ref dataIdx);

            if (!skipHeaderAndFooter)
            {
                toAdd = STX;
                ProtocolUtility.CopyIntoBuffer(ref buffer, toAdd, ref dataIdx);
            }

            if (!skipHeaderAndFooter)
            {

            int row = 0;
            if (parameters != null)
            {
                // There are two layouts. For DWC, DWT and DWM each row contributes only its
                // element at index 1, cast to byte[], and rows are separated by US. For other
                // commands every element of every row is written, with US between fields, RS
                // between rows and no separator after the last one.
                switch (cmd)
                {
                    // the params are NOT Unicode, do not add extra char
                    case ProtocolFunctions.DWC:
                    case ProtocolFunctions.DWT:
                    case ProtocolFunctions.DWM:
                        foreach (object[] rowParams in parameters)
                        {
                            row++;
                            // Elements other than index 1 are not written, and the element must
                            // already be a byte[] for the cast to succeed.
                            var paramStr = (byte[])rowParams[1];
                            ProtocolUtility.CopyIntoBuffer(ref buffer, paramStr, ref dataIdx);
                            // separatore tra liste di parametri: 0x1F
                            if (row < parameters.Length)
                                ProtocolUtility.CopyIntoBuffer(ref buffer, US, ref dataIdx);
                        }
                        break;
                    //the params are Unicode, add extra char
                    default:
                        // For rows {a, b} and {c} this section becomes a US b RS c.
                        foreach (object[] rowParams in parameters)
                        {
                            row++;
                            int idx = 0;
                            foreach (object param in rowParams)
                            {
                                idx++;
                                byte[] dataToAdd = null;
                                // ACK, NACK, UPC, BYE, PR, UPM and UPT take each param's
                                // ToString() converted by GetUnicodeBytesFromStringParam; UFW and
                                // DWE expect each param to already be a byte[].
                                switch (cmd)
                                {
                                    case ProtocolFunctions.ACK:
                                    case ProtocolFunctions.NACK:
                                    case ProtocolFunctions.UPC:
                                    case ProtocolFunctions.BYE:
                                    case ProtocolFunctions.PR:
                                    case ProtocolFunctions.UPM:
                                    case ProtocolFunctions.UPT:
                                        dataToAdd = ProtocolUtility.GetUnicodeBytesFromStringParam(param.ToString());
                                        break;
                                    case ProtocolFunctions.DWT:
                                    case ProtocolFunctions.UFW:
                                    case ProtocolFunctions.DWE: dataToAdd = (byte[])param;
                                        break;
                                }
                                ProtocolUtility.CopyIntoBuffer(ref buffer, dataToAdd, ref dataIdx);

                                // separatore campi: 0x1F
                                if (idx > 0)
                                {
                                    // US goes only between fields, so a row of n fields gets n-1
                                    // separators.
                                    if (idx < rowParams.Length)
                                    {
                                        dataToAdd = US;
                                        ProtocolUtility.CopyIntoBuffer(ref buffer, dataToAdd, ref dataIdx);
                                    } // if: idx < parameters.Length (non aggiunto alla fine)
                                }
                            } // foreach: inner object (rowParams)

                            // separatore righe: 0x1E
                            if (row > 0)
                            {
                                // RS goes only between rows, so nothing follows the last row
                                // before ETX.
                                if (row < parameters.Length)
                                {
                                    byte[] dataToAdd = RS;
                                    ProtocolUtility.CopyIntoBuffer(ref buffer, dataToAdd, ref dataIdx);
                                }
                            } // if : row > 0
                        } // foreach:outer object (parameters)
                        break;

                } // switch(cmd)
                    } // if (parameters != null)

            } // if (!skipHeaderAndFooter)
			

            // The checksum is taken after ETX is copied, so it covers every byte from SOH through
            // ETX. EOT is appended after the checksum and is not covered by it.
            if (!skipHeaderAndFooter)
            {
            toAdd = ETX;
            ProtocolUtility.CopyIntoBuffer(ref buffer, toAdd, ref dataIdx);
            toAdd = GetCheckSum(buffer, dataIdx);
            ProtocolUtility.CopyIntoBuffer(ref buffer, toAdd, ref dataIdx);
            toAdd = EOT;
            ProtocolUtility.CopyIntoBuffer(ref buffer, toAdd, ref dataIdx);
            }
            byte[] arrayToReturn = new byte[dataIdx];
            Array.Copy(buffer, arrayToReturn, dataIdx);
            return arrayToReturn;
        }

        /// <summary>
        /// Joins raw byte chunks with a US unit between each pair and adds no framing. For chunks
        /// A, B and C it returns A US B US C, and an empty array gives an empty result.
        /// </summary>
        internal static byte[] ConcatParams(byte[][] args)
        {

            byte[] buffer = new byte[1024];
            int dataIdx = 0;
            byte[] toAdd = US;
            for (int i = 0; i < args.Length; i++)
            {
                ProtocolUtility.CopyIntoBuffer(ref buffer, args[i], ref dataIdx);
                if (i < args.Length - 1)
                    ProtocolUtility.CopyIntoBuffer(ref buffer, toAdd, ref dataIdx);
            }
			
            byte[] arrayToReturn = new byte[dataIdx];
            Array.Copy(buffer, arrayToReturn, dataIdx);
            return arrayToReturn;
        }

        /// <summary>
        /// XORs the first length bytes into a single byte and returns it as a two-byte unit whose
        /// first byte is zero. The cast to byte on every step keeps calc within 0–255. For the
        /// bytes 00 01 00 41 the result is 00 40.
        /// </summary>
        public static byte[] GetCheckSum(byte[] inBuffer, int length)
        {
            long calc = 0;
            for (int i = 0; i < length; i++)
            {
                calc = (byte)(calc ^ inBuffer[i]);
            }
            var checkSum = new byte[2];
            checkSum[1] = (byte)calc;

            return checkSum;
        }				

        /// <summary>
        /// Returns a new two-byte array holding the unit that starts at offset. If only one byte
        /// remains at offset (odd-length buffer), it logs and throws a BTException with
        /// NotMultipleCode; any other failure is logged and rethrown as a generic parsing
        /// BTException. For a 5-byte buffer, offset 4 gives offset+1 = 5 &gt; 4, so the error is
        /// NotMultipleCode.
        /// </summary>
        public static byte[] ExtractUnicodeToken(byte[] buffer, int offset)
        {
            byte[] token = new byte[2];                        
            try
            {
                token[0] = buffer[offset];
                token[1] = buffer[offset+1];
            }
            catch (Exception notMultipleEx)
            {
                
                if (offset + 1 > buffer.Length - 1)
                {
                    LogManager.Log("[ProtocolParser][ExtractUnicodeToken] Lunghezza buffer non multipla di 2");
                    throw new BTException(NotMultipleCode);
                }

                LogManager.LogException(notMultipleEx, "[ProtocolParser][ExtractUnicodeToken]");
                throw new BTException(GenericUtility.RM.GetString("_bufferParsingKO"));
            }
            
            return token;
        }

        /// <summary>
        /// Scans from the start at even offsets only and returns the byte offset of the first unit
        /// equal to the requested character, or -1. On an odd-length buffer with no earlier match,
        /// the last ExtractUnicodeToken call throws NotMultipleCode instead of returning -1.
        /// </summary>
        public static int IndexOfControlChar(byte[] buf, ProtocolControlChar tokenToFind)
        {
            byte[] sep = null;
            switch (tokenToFind)
            {
                case ProtocolControlChar.EOT:
                    sep = EOT;
                    break;
                case ProtocolControlChar.ETB:
                    sep = ETB;
                    break;
                case ProtocolControlChar.ETX:
                    sep = ETX;
                    break;
                case ProtocolControlChar.RS:
                    sep = RS;
                    break;
                case ProtocolControlChar.SOH:
                    sep = SOH;
                    break;
                case ProtocolControlChar.STX:
                    sep = STX;
                    break;
                case ProtocolControlChar.US:
                    sep = US;
                    break;
            }

            for (int i = 0; i < buf.Length; i += 2)
            {
                byte[] token = ExtractUnicodeToken(buf, i);
                if (BTUtil.CompareByteArrays(token, sep))
                    return i;
            }
            return - 1;

        }

        /// <summary>
        /// Renders a buffer for logs as space-separated units. SOH, STX, ETX and EOT appear by name
        /// only on their first occurrence, and later ones appear as hex. RS, US and ETB appear by
        /// name every time, and any other unit appears as four upper-case hex digits. The ACK frame
        /// from BuildCmd prints as SOH 0030 STX ETX 0030 EOT, with a trailing space.
        /// </summary>
        public static string GetPrintableString(byte[] buffer)
        {
            var sb = new StringBuilder();
            try
            {
                bool WROTE_SOH = false;
                bool WROTE_STX = false;
                bool WROTE_ETX = false;
                bool WROTE_EOT = false;
                for (int i = 0; i < buffer.Length; i += 2)
                {
                    var mytoken = new byte[0]; 
                    try
                    {
                        mytoken = ExtractUnicodeToken(buffer, i);
                    }
                    catch (BTException e)
                    {
                        // A trailing odd byte ends the output instead of failing.
                        if(e.ErrorCode == NotMultipleCode) break;
                    }

                    if (BTUtil.CompareByteArrays(SOH, mytoken) && !WROTE_SOH)
                    {
                        WROTE_SOH = true;
                        sb.Append("SOH");
                    }
                    else if (BTUtil.CompareByteArrays(STX, mytoken) && !WROTE_STX)
                    {
                        WROTE_STX = true;
                        sb.Append("STX");
                    }
                    else if (BTUtil.CompareByteArrays(ETX, mytoken) && !WROTE_ETX)
                    {
                        WROTE_ETX = true;
                        sb.Append("ETX");
                    }
                    else if (BTUtil.CompareByteArrays(EOT, mytoken) && !WROTE_EOT)
                    {
                        WROTE_EOT = true;
                        sb.Append("EOT");
                    }
                    else if (BTUtil.CompareByteArrays(RS, mytoken)) sb.Append("RS");
                    else if (BTUtil.CompareByteArrays(US, mytoken)) sb.Append("US");
                    else if (BTUtil.CompareByteArrays(ETB, mytoken)) sb.Append("ETB");
                    else
                    {
                        // PadLeft makes each byte two digits, so 0x0A becomes 0A rather than A.
                        string strToken = mytoken[0].ToString("X").PadLeft(2,'0') + mytoken[1].ToString("X").PadLeft(2,'0');
                        sb.Append(strToken);
                    }
                    sb.Append(" ");
                }
            }
            catch(Exception ex)
            {                
                // BTExceptions pass through unchanged; anything else becomes error 2007.
                if (ex.GetType() == typeof(BTException)) throw;
                throw new BTException(2007, GenericUtility.RM.GetString("_parsingError"));                
            }

            return sb.ToString();
        }
        /// <summary>
        /// Each element must be a boxed char, as Parse adds them; the cast fails for any other
        /// type.
        /// </summary>
        private string ArrayListToString(IList paramBuffer)
        {
            var newbuf = new char[paramBuffer.Count];
            for (int i = 0; i < paramBuffer.Count; i++)
            {
                newbuf[i] = (char)paramBuffer[i];
            }
            return new string(newbuf);
        }
        
        /// <summary>
        /// Validates and splits a received frame. It checks for SOH at offset 0, EOT as the last
        /// unit (or just before one final extra byte), a known header and STX, then takes the
        /// payload up to the first ETX and splits it into rows and fields. _params is filled before
        /// the checksum is compared, so a mismatch throws but leaves the parameters set.
        /// </summary>
        private void Parse(byte[] buffer)
        {
            int idxStart = 0;
            // idxEnd is the last byte index, so idxEnd-1 is the start of the final two-byte unit.
            int idxEnd = buffer.Length - 1;

            // check SOH char at the beginning of the buffer
            byte[] token = ExtractUnicodeToken(buffer, idxStart);
            if(!BTUtil.CompareByteArrays(SOH, token))
                throw new BTException(GenericUtility.RM.GetString("SOH_expected_at_start"));

            idxStart += 2;

            // check EOT char at the end of the buffer
            token = ExtractUnicodeToken(buffer, idxEnd-1);
            // For a buffer ending in 00 04 00 the last unit is 04 00, so the unit that starts one
            // byte earlier (00 04) is tried next.
            if (!BTUtil.CompareByteArrays(EOT, token))
            {
                //in the case of reset function the last "unicod" byte is only one
                var lastByte = ExtractUnicodeToken(buffer, idxEnd - 2);
                if (!BTUtil.CompareByteArrays(EOT, lastByte))
                    throw new BTException(GenericUtility.RM.GetString("EOT_expected_at_end"));
            }

            // extract "header"
            token = ExtractUnicodeToken(buffer, idxStart);
            idxStart += 2;

            // ACK returns here, so its frame is not checked for STX, ETX or checksum, and _params
            // stays null.
            if(BTUtil.CompareByteArrays(ACK, token)) { _function = ProtocolFunctions.ACK; return; }

            // Only these headers are accepted on input; DWT, UFW, DWE, FWR and RESET tokens fall
            // through to the unsupported-operation error.
            if (BTUtil.CompareByteArrays(NACK, token)) _function = ProtocolFunctions.NACK;
            else if (BTUtil.CompareByteArrays(UPC, token)) _function = ProtocolFunctions.UPC;
            else if (BTUtil.CompareByteArrays(DWC, token)) _function = ProtocolFunctions.DWC;
            else if (BTUtil.CompareByteArrays(PR, token)) _function = ProtocolFunctions.PR;
            else if (BTUtil.CompareByteArrays(UPM, token)) _function = ProtocolFunctions.UPM;
            else if (BTUtil.CompareByteArrays(DWM, token)) _function = ProtocolFunctions.DWM;
            else if (BTUtil.CompareByteArrays(UPT, token)) _function = ProtocolFunctions.UPT;
            else if (BTUtil.CompareByteArrays(BYE, token)) _function = ProtocolFunctions.BYE;
            else throw new BTException(GenericUtility.RM.GetString("unsupportedOp", GetPrintableString(token)));

            // check STX char after the header
            token = ExtractUnicodeToken(buffer, idxStart);
            idxStart += 2;
            if(!BTUtil.CompareByteArrays(STX, token))
                throw new BTException(GenericUtility.RM.GetString("STX_expected"));

            // find ETX char in the buffer
            int idx = IndexOfControlChar(buffer, ProtocolControlChar.ETX);
            if(idx <= 0 || idx < idxStart) 
                throw new BTException(GenericUtility.RM.GetString("ETX_expected"));

            idxEnd = idx; 

            // extract params into another buffer
            var newbuff = new byte[idxEnd - idxStart];
            for(int i = idxStart; i < idxEnd; i++)
                newbuff[i - idxStart] = buffer[i];

            // parse rows and then fields
            var firstRow = new ArrayList();
            var parameterRows = new ArrayList();
            // rowIndex is 1-based, while parameterRows is 0-based.
            int rowIndex = 1;
            parameterRows.Add(firstRow);
            var buf = new ArrayList();
            for (int i = 0; i < newbuff.Length; i += 2)
            {
                token = ExtractUnicodeToken(newbuff, i);
                // US always closes a field, even an empty one, so two adjacent US units add an
                // empty string.
                if (BTUtil.CompareByteArrays(US, token) )
                {
                    ((ArrayList)parameterRows[rowIndex-1]).Add(ArrayListToString(buf));
                    buf.Clear();
                }
                else if (BTUtil.CompareByteArrays(RS, token))
                {
                    // RS adds the pending field only if it has characters, so A US RS gives row
                    // {A} and not an extra empty field; it then opens a new row.
                    if(buf.Count > 0) ((ArrayList)parameterRows[rowIndex-1]).Add(ArrayListToString(buf));
                    buf.Clear();
                    rowIndex += 1;
                    parameterRows.Add(new ArrayList());
                }
                else
                {
                    // Units whose two bytes are both zero are dropped. For other units only the
                    // second byte becomes the character, and the first byte is discarded.
                    if(token[0]!= 0x00 || token[1]!=0x00) { char c = (char) token[1]; buf.Add(c); }
                }
            }

            // in the end, if last string not ended by US or RS :
            if (buf.Count > 0) ((ArrayList)parameterRows[rowIndex - 1]).Add(ArrayListToString(buf));

            // copy values into string[][] _params
            _params = new string[parameterRows.Count][];
            // Converts the ArrayList rows into string[][]. An empty payload gives one row with no
            // fields.
            for (int i = 0; i < parameterRows.Count; i++)
            {
                var columns = (ArrayList)parameterRows[i];
                _params[i] = new string[columns.Count];
                for (int j = 0; j < columns.Count; j++)
                {
                    _params[i][j] = columns[j].ToString();
                }
            }
            
            // Logs the parsed rows before the checksum is checked.
            PrintArray(_params);
            // calc and compare checksum
            byte[] sum = GetCheckSum(buffer, idx + 2);
            // The checksum is the one unit after ETX; it may itself hold the EOT value.
            var byteTokenToCompare = new byte[sum.Length];
            // Copies the two bytes that follow ETX, matching the length that GetCheckSum returns.
            Array.Copy(buffer,idx+2,byteTokenToCompare,0,byteTokenToCompare.Length);

            // The checksum covers SOH through ETX, the same span that BuildCmd sums before writing
            // it.
            if(BTUtil.CompareByteArrays(byteTokenToCompare,sum) == false)
                throw new BTException(GenericUtility.RM.GetString("wrongChecksum"));
                      
        }

      
        /// <summary>
        /// Logs each row that has at least one field, labelled with its zero-based index and with
        /// its fields joined by commas. Rows without fields are skipped, and the log call runs even
        /// when nothing was appended.
        /// </summary>
        private static void PrintArray(string[][] array)
        {            
            var sb = new StringBuilder();
            if (array.Length > 0)
            {                
                for (int ii = 0; ii < array.Length; ii++)
                {
                    if (array[ii].Length > 0)
                    {
                        sb.AppendLine();
                        sb.AppendLine("---");
                        sb.AppendLine("params row #" + ii);
                        for (int i = 0; i < array[ii].Length; i++)
                        {
                            sb.Append(array[ii][i] + (i < (array[ii].Length - 1) ? ", " : ""));
                        }
                        sb.AppendLine();
                        sb.AppendLine("---");
                    }
                    
                }
            }
            
            LogManager.Log(sb.ToString());
            
        }
        #endregion

        #region utility
        /// <summary>
        /// False for null input and for any BTException during Parse, including a checksum
        /// mismatch.
        /// </summary>
        public bool IsValid() { return _msgOK; }
        public string GetErrorMsg() { return _errMsg; }

        /// <summary>
        /// Null after an ACK, after null input or after a failure before splitting. It can be
        /// filled even when IsValid is false, because the checksum is checked last.
        /// </summary>
        public string[][] GetParams() { return _params; }

        /// <summary>
        /// Stays undefined until Parse reads a recognised header, and remains set even if a later
        /// step fails.
        /// </summary>
        public ProtocolFunctions GetProtocolFunction() { return _function; }

        #endregion
    }
}
