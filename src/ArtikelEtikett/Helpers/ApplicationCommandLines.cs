/*
 * Extends the base command-line parameters with a document type, a printer name and a help flag,
 * and keeps one process-wide queue of parsed commands. Parse first lets the base class read its
 * own switches and copies them into a new instance. It then scans the arguments for /doctype,
 * /printer and /?. If no document type matched, it derives one from the base Register value. Add
 * enqueues a parsed instance and then raises onNewCommand, so a listener finds the new item
 * already in CommandQueue when it is notified. GetHelpText builds a usage text that lists the
 * switches.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ArtikelEtikett.Controllers;
using System.Collections;

namespace ArtikelEtikett.Helpers
{
    class ApplicationCommandLines : BELNOLIO.Application.CommandLineParams
    {
        
        /// <summary>
        /// Lista med kommandon som har tagits emot.
        /// </summary>
        private static Queue<ApplicationCommandLines> commandQueue;


        /// <summary>
        /// Delegate för nya kommandoraderskommandon.
        /// </summary>
        public static OnNewCommand onNewCommand;

        /// <summary>
        /// The item is enqueued before the callback runs, so a handler that dequeues sees this
        /// item. With no handler attached, the item just waits in the queue.
        /// </summary>
        public static void Add(ApplicationCommandLines item) {
            CommandQueue.Enqueue(item);
            if (onNewCommand != null)
            {
                onNewCommand();
            }
        }
            
    

        /// <summary>
        /// Lista med kommandon som har tagits emot.
        /// </summary>
        public static Queue<ApplicationCommandLines> CommandQueue
        {
            get
            {
                // The queue is created lazily on first access, and Add and every reader share that
                // one instance from then on.
                if (commandQueue == null)
                    commandQueue = new Queue<ApplicationCommandLines>();
                return commandQueue;
            }
        }


        /// <summary>
        /// Möjliga dokumenttyper att skriva ut.
        /// </summary>
        public enum DocumentType
        {

            /// <summary>
            /// Unknown means that neither /doctype nor the Register fallback chose a type; the
            /// other members carry the explicit numbers 0 to 5.
            /// </summary>
            Unknown = -1,
            Article = 0,
            Order = 1,
            SSCC = 2,
            DeliveryNote = 3,
            LagerSystemManualDeliveryIn = 4,
            LagerSystemInkFs = 5

        }
       
        private DocumentType document = DocumentType.Unknown;

        private bool help = false;

        private string printername = string.Empty;



        public ApplicationCommandLines()
        {
            document = DocumentType.Unknown;
        }

        /// <summary>
        /// Returnerar dokumenttypen.
        /// </summary>
        public DocumentType Document
        {
            get { return document; }
        }

        /// <summary>
        /// Returnerar namnet på skrivaren att använda.
        /// </summary>
        public string PrinterName
        {
            get { return printername; }
        }

        public bool Help
        {
            get { return help; }
            set { help = value; }
        }

        /// <summary>
        /// Copies the five base values from an instance the base class has already parsed. The
        /// document field keeps its Unknown default and the printer name stays empty until Parse
        /// fills them.
        /// </summary>
        public ApplicationCommandLines(BELNOLIO.Application.CommandLineParams bse)
        {

            base.DocumentNumber = bse.DocumentNumber;
            base.Register = bse.Register;
            base.DisableGui = bse.DisableGui;
            base.Shutdown = bse.Shutdown;
            base.VismaPath = bse.VismaPath;
        
        }


        /// <summary>
        /// Returns a fully populated instance. Unrecognized switches are ignored, and a missing or
        /// unrecognized /doctype value leaves the type to the Register fallback.
        /// </summary>
        public static ApplicationCommandLines Parse(string[] args)
        {
            // hämta parametrar från basklassen         
            ApplicationCommandLines cmdLine = new ApplicationCommandLines(BELNOLIO.Application.CommandLineParams.Parse(args) ?? new BELNOLIO.Application.CommandLineParams());

            // loopa genom alla kommandoradsparametrar
            for (int i = 1; i < args.Length; i++)
            {
                // Matching ignores case and surrounding whitespace. The loop starts at index 1, so
                // args[0] is never read as a switch.
                if (args[i].Trim().ToLower() == "/doctype")
                {
                    // The type is reset before the lookup, so the last /doctype wins, and an
                    // unrecognized value after a valid one leaves the type Unknown.
                    cmdLine.document = DocumentType.Unknown;
                    Hashtable dokTypes = new Hashtable();

                    
                    // The keys are lowercase to match the lowered input; the three aliases fs,
                    // foljesedel and deliverynote all map to DeliveryNote.
                    dokTypes.Add("order" ,  DocumentType.Order);
                    dokTypes.Add("article", DocumentType.Article);
                    dokTypes.Add("sscc", DocumentType.SSCC);
                    dokTypes.Add("fs", DocumentType.DeliveryNote);
                    dokTypes.Add("foljesedel", DocumentType.DeliveryNote);
                    dokTypes.Add("deliverynote", DocumentType.DeliveryNote);
                    dokTypes.Add("lagersystem_mi", DocumentType.LagerSystemManualDeliveryIn);
                    dokTypes.Add("lagersystem_inkfs", DocumentType.LagerSystemInkFs);

                    try
                    {
                        // When /doctype is the last argument this index is out of range; the empty
                        // catch swallows the exception and the type stays Unknown. The value is
                        // not skipped, so the next pass also checks it as a switch.
                        string s = args[i + 1].Trim().ToLower();
                        if (dokTypes.Contains(s))
                        {
                            LogController.Instance.NewMessage("Matched: " + dokTypes[s].ToString());
                            cmdLine.document = (DocumentType)dokTypes[s];
                        }
                    }
                    catch
                    {
                    }
                    dokTypes.Clear();
                }
                else if (args[i].Trim().ToLower() == "/printer")
                {
                    try
                    {
                        // The printer name is taken verbatim, without trimming or lowercasing, and
                        // i++ skips it so it is not checked as a switch. A trailing /printer with
                        // no value leaves the name empty.
                        cmdLine.printername = args[i + 1];
                        i++;
                    }
                    catch
                    {
                    }
                }
                else if (args[i].Trim().ToLower() == "/?")
                {

                    try
                    {
                        cmdLine.Help = true;
                    }
                    catch
                    {
                    }
                
                }    

            }

                // Runs only when no /doctype value matched. Example: /doctype foo with Register 16
                // ends as DeliveryNote. Register values other than 3, 16 and 6 leave the type
                // Unknown.
                if (cmdLine.document == DocumentType.Unknown)
                {
                    switch (cmdLine.Register)
                    {
                        case 3: cmdLine.document = DocumentType.Order;
                        break;
                        case 16: cmdLine.document = DocumentType.DeliveryNote;
                        break;
                        case 06: cmdLine.document = DocumentType.Article;
                        break;

                    }
                }
 
            return cmdLine;
        }



        /// <summary>
        /// Each label is padded to 50 characters before its description, so the | separators line
        /// up in one column.
        /// </summary>
        public static string GetHelpText()
        {
            
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("Usage: ArtikelEtikett.exe [/param [<value>]]");
            sb.AppendLine("Params:");
            sb.Append(GetPaddedString("/nogui")); 
            sb.AppendLine("| Starts application invisible.");
            sb.Append(GetPaddedString("/shutdown"));
            sb.AppendLine("| Shuts down application when the command queue is empty.");
            sb.Append(GetPaddedString("/vismapath"));
            sb.AppendLine("| Visma company that should be used.");
            sb.Append(GetPaddedString("/id")); 
            sb.AppendLine("| Visma document number (order number).");
            sb.Append(GetPaddedString("/doctype <doktype>")); 
            sb.AppendLine("| Visma document type number (order number).");
            sb.AppendLine(GetPaddedString("types: "));
            sb.AppendLine(GetPaddedString("       order             | Visma       - Order"));
            sb.AppendLine(GetPaddedString("       article           | Visma       - ArtikelEtikett "));
            sb.AppendLine(GetPaddedString("       sscc              | Visma       - SSCC Etikett "));
            sb.AppendLine(GetPaddedString("       deliverynote      | Visma       - Följdesedel "));
            sb.AppendLine(GetPaddedString("       lagersystem_mi    | LagerSystem - Manuell inleverans."));
            sb.AppendLine(GetPaddedString("       lagersystem_inkfs | LagerSystem - Inkommande följesedel."));
            
            
            return sb.ToString();
        }

        
        private static string GetPaddedString(string tmp) {
            // PadRight returns strings of 50 characters or more unchanged.
            return tmp.PadRight(50);
        }




        /// <summary>
        /// The delegate takes no parameters, so handlers read the new item from CommandQueue
        /// themselves.
        /// </summary>
        public delegate void OnNewCommand();

    }
}
