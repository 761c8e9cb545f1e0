/*
 * Turns a process argument array into one object holding a path, a document id, a register number
 * and two flags. Parse reads the switches from index 1 onward, so args[0] is never inspected. Each
 * value-taking switch consumes the tokens that follow it, and tokens it does not recognise are
 * ignored. ToString, Equals and GetHashCode use only the path, id and register, so two instances
 * that differ only in their flags compare equal and hash alike.
 */
using System;
using System.Text;

namespace BELNOLIO.Application
{
    public class CommandLineParams
    {
        /// <summary>
        /// May hold a path that contained spaces; Parse rejoins the split tokens with single
        /// spaces.
        /// </summary>
        private string vismapath;
        private string documentnumber;
        /// <summary>
        /// Holds -1 when no register switch was given or when its value was not an integer.
        /// </summary>
        private int register;
        private bool shutdown;
        private bool nogui;

        public bool DisableGui
        {
            get { return nogui; }
            set { nogui = value; }
        }

        /// <summary>
        /// These defaults are what Parse starts from, so any switch absent from the arguments keeps
        /// its value here.
        /// </summary>
        public CommandLineParams()
        {
            vismapath = string.Empty;
            this.DocumentNumber = string.Empty;
            this.Register = -1;
            this.shutdown = false;
            this.nogui = false;
        }

        public string VismaPath
        {
            get { return vismapath; }
            set { vismapath = value; }
        }

        public bool Shutdown
        {
            get { return shutdown; }
            set { shutdown=value;  }
        }
        public string DocumentNumber
        {
            get { return documentnumber; }
            set { documentnumber = value; }
        }
        public int Register
        {
            get { return register; }
            set { register = value; }
        }

        public static CommandLineParams Parse(string[] args)
        {
            // A null array or a single-element array gives null. A zero-length array passes both
            // checks, skips the loop and returns an instance with all defaults.
            if (args == null)
            {
                return null;
            }
            if (args.Length == 1)
            {
                return null;
            }
            CommandLineParams clp = new CommandLineParams();

            // Index 0 is skipped, so a switch placed first in the array is never parsed.
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i].Trim() == "/vismapath")
                {
                    // Moves to the value token; the for loop's own i++ later steps past it.
                    i++;
                    if (i < args.Length)
                    {
                        // The first path token must not begin with "/"; a missing path followed
                        // directly by another switch throws.
                        if (!args[i].StartsWith("/"))
                        {
                            StringBuilder sb = new StringBuilder(args[i].Trim());
                            i++;
                            // Greedy join, for example {"x", "/vismapath", "C:\My", "Data", "/id",
                            // "7"} gives the path "C:\My Data" and stops at "/id".
                            for (; i < args.Length; i++)
                            {
                                if (!args[i].StartsWith("/"))
                                {
                                    sb.Append(" ");
                                    sb.Append(args[i].Trim());
                                }
                                else
                                {
                                    // Steps back one so that the loop's i++ lands on the switch
                                    // that ended the path, and the next iteration parses it.
                                    i--;
                                    break;
                                }
                            }
                            clp.VismaPath = sb.ToString();
                        }
                        else
                        {
                            throw new Exception("Felaktig parameterhantering");
                        }
                    }
                    else
                    {
                        throw new Exception("Felaktigt anrop /vismapath null");
                    }
                }
                else if (args[i].Trim() == "/register")
                {
                    i++;
                    if (i < args.Length)
                    {
                        try
                        {
                            // A non-numeric value silently falls back to -1. OverflowException,
                            // for digits beyond the Int32 range, is not caught and propagates to
                            // the caller.
                            clp.Register = Int32.Parse(args[i].Trim());
                        }
                        catch (FormatException)
                        {
                            clp.register = -1;
                        }
                    }
                    else
                    {
                        throw new Exception("Felaktigt anrop /registerpath null");
                    }
                }
                else if (args[i].Trim() == "/id")
                {
                    i++;
                    if (i < args.Length)
                    {
                        // Takes exactly one token; unlike the path, an id split by spaces is not
                        // rejoined.
                        clp.DocumentNumber = args[i].Trim();
                    }
                    else
                    {
                        throw new Exception("Felaktigt anrop /id null");
                    }
                }
                else
                {
                    // The flags take no value. When any switch repeats, the later occurrence
                    // overwrites the earlier one.
                    if(args[i].Trim() == "/shutdown")
                    {
                        clp.shutdown = true;
                    }
                    if (args[i].Trim() == "/nogui")
                    {
                        clp.nogui = true;
                    }                    
                }
            }
            return clp;
        }

        /// <summary>
        /// Presents only stuff relevant to Actual "application loadup"
        /// </summary>
        public override string ToString()
        {
            // Flags are left out, so the output matches the fields used by Equals.
            return string.Format("/VismaPath {0:s} /id {1:s} /Register {2:d} ", VismaPath, DocumentNumber, Register);
        }
        public override bool Equals(object obj)
        {
            if (obj != null && obj.GetType() == typeof(CommandLineParams))
            {
                CommandLineParams other = (CommandLineParams)obj;
                return this.Register == other.Register && this.VismaPath == other.VismaPath && this.DocumentNumber == other.DocumentNumber;
            }
            // Reached for null or for any other runtime type, including subclasses. Object.Equals
            // then compares references, which returns false for these cases.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Built from the same three fields that Equals compares, so equal instances always
            // produce equal hashes.
            return string.Format("{0:d}:{1:s}:{2:s}", this.Register, this.VismaPath, this.DocumentNumber).GetHashCode();
        }
    }
}
