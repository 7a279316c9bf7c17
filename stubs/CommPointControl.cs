// Stand-in for the CommPoint ActiveX control and its note counting machine, a device that these
// machines lack; it is not the control. Programs reach it through CommPointClass and COM interop,
// as they reach the control on Windows. It keeps a plain state of its own: the notes that its user
// puts in the hopper, the open handles, the transaction's counts, batch sizes, tickets and
// settings, and it fires the control's events to the sinks advised on its connection point.
namespace CommPointStub
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using COMMPOINTLib;

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class CommPointControl : _DCommPoint, IConnectionPointContainer
    {
        /// <summary>Results of the calls: a handle or a count, Ok, or Refused.</summary>
        public const int Ok = 0, Refused = -1;

        /// <summary>Machine states, reported through lpMachineState and StautsUpdate.</summary>
        public const int Closed = 0, Ready = 1, InTransaction = 2, Counting = 3;

        /// <summary>
        /// Kinds of note: the first three are stacked and counted by fitness, suspect and rejected
        /// notes go to their own pockets.
        /// </summary>
        public const int Atm = 0, Teller = 1, Unfit = 2, Suspect = 3, Reject = 4;

        private readonly int[] denominations;
        private readonly List<int[]> hopper = new List<int[]>();
        private readonly List<int> handles = new List<int>(), subHandles = new List<int>();
        private readonly List<Tuple<short, int, string>> tickets = new List<Tuple<short, int, string>>();
        private readonly ConnectionPoint point = new ConnectionPoint();
        private int lastHandle, reported, stackerConfig;
        private bool transaction, counting;
        private int[][] counts;
        private int[] batch, endCounts, cancelCounts, settings = new int[0];

        /// <summary>The machine counts notes of these denominations, indexed from 0.</summary>
        public CommPointControl(params int[] denominations)
        {
            this.denominations = denominations;
            counts = NewCounts();
            batch = new int[denominations.Length];
            endCounts = new int[denominations.Length];
            cancelCounts = new int[denominations.Length];
        }

        private int State
        {
            get { return handles.Count == 0 ? Closed : counting ? Counting : transaction ? InTransaction : Ready; }
        }

        /// <summary>The user puts count notes of one denomination and kind in the hopper.</summary>
        public void PutNotes(int denomination, int kind, int count)
        {
            for (int i = 0; i < count; i++)
            {
                hopper.Add(new[] { denomination, kind });
            }
            Fire(sink => sink.HopperOn((short)hopper.Count));
            if (counting)
            {
                Count();
            }
            Update();
        }

        /// <summary>The user feeds a ticket, which the machine reads.</summary>
        public void AddTicket(short available, int serialNumber, string barCode)
        {
            tickets.Add(Tuple.Create(available, serialNumber, barCode));
        }

        /// <summary>The user double-clicks the control's window.</summary>
        public void DoubleClick()
        {
            Fire(sink => sink.DblClick());
        }

        public int OpenDevice(string bsCommPort, ref int lpMachineState)
        {
            return Open(bsCommPort, handles, ref lpMachineState);
        }

        public int OpenSubDevice(string bsCommPort, ref int lpMachineState)
        {
            return Open(bsCommPort, subHandles, ref lpMachineState);
        }

        public int CloseDevice(int lHandle, ref int lpMachineState)
        {
            if (!handles.Remove(lHandle))
            {
                return Done(Refused, ref lpMachineState);
            }
            transaction &= handles.Count > 0;
            counting &= transaction;
            return Done(Ok, ref lpMachineState);
        }

        public int CloseSubDevice(int lHandle, ref int lpMachineState)
        {
            return Done(subHandles.Remove(lHandle) ? Ok : Refused, ref lpMachineState);
        }

        public int ResetDevice(int lHandle, ref int lpMachineState)
        {
            if (!handles.Contains(lHandle))
            {
                return Done(Refused, ref lpMachineState);
            }
            transaction = counting = false;
            counts = NewCounts();
            return Done(Ok, ref lpMachineState);
        }

        public int StartTransaction(int lHandle, ref int lpMachineState)
        {
            if (!handles.Contains(lHandle) || transaction)
            {
                return Done(Refused, ref lpMachineState);
            }
            transaction = true;
            counts = NewCounts();
            return Done(Ok, ref lpMachineState);
        }

        public int StartCount(int lHandle, ref int lpMachineState)
        {
            if (!handles.Contains(lHandle) || !transaction)
            {
                return Done(Refused, ref lpMachineState);
            }
            counting = true;
            Count();
            return Done(Ok, ref lpMachineState);
        }

        public int StopCount(int lHandle, ref int lpMachineState)
        {
            if (!handles.Contains(lHandle) || !counting)
            {
                return Done(Refused, ref lpMachineState);
            }
            EndCount(0);
            return Done(Ok, ref lpMachineState);
        }

        public int GetCountingState(int lHandle, ref int lpMachineState)
        {
            return Done(!handles.Contains(lHandle) ? Refused : counting ? 1 : 0, ref lpMachineState);
        }

        public int GetCounts(int lHandle, ref object lpsaryDnmCount, ref int lpMachineState)
        {
            return Counts(lHandle, Sum(Atm, Unfit), ref lpsaryDnmCount, ref lpMachineState);
        }

        /// <summary>The counts with the suspect notes corrected into them.</summary>
        public int GetCountsWithCorrect(int lHandle, ref object lpsaryDnmCount, ref int lpMachineState)
        {
            return Counts(lHandle, Sum(Atm, Suspect), ref lpsaryDnmCount, ref lpMachineState);
        }

        public int GetCountsATM(int lHandle, ref object lpsaryDnmCount, ref int lpMachineState)
        {
            return Counts(lHandle, counts[Atm], ref lpsaryDnmCount, ref lpMachineState);
        }

        public int GetCountsTLR(int lHandle, ref object lpsaryDnmCount, ref int lpMachineState)
        {
            return Counts(lHandle, counts[Teller], ref lpsaryDnmCount, ref lpMachineState);
        }

        public int GetCountsUNFIT(int lHandle, ref object lpsaryDnmCount, ref int lpMachineState)
        {
            return Counts(lHandle, counts[Unfit], ref lpsaryDnmCount, ref lpMachineState);
        }

        /// <summary>Ends the transaction, returning its counts; the stacker and pockets are emptied.</summary>
        public int EndTransaction(int lHandle, ref object lpsaryDnmCount, ref int lpMachineState)
        {
            if (!handles.Contains(lHandle) || !transaction)
            {
                return Done(Refused, ref lpMachineState);
            }
            endCounts = Sum(Atm, Unfit);
            lpsaryDnmCount = endCounts;
            return Done(Finish(), ref lpMachineState);
        }

        public int GetEndTransCounts(int lHandle, ref object lpsaryDnmCount, ref int lpMachineState)
        {
            return Counts(lHandle, endCounts, ref lpsaryDnmCount, ref lpMachineState);
        }

        public int CancelTransaction(int lHandle, ref int lpMachineState)
        {
            if (!handles.Contains(lHandle) || !transaction)
            {
                return Done(Refused, ref lpMachineState);
            }
            cancelCounts = Sum(Atm, Unfit);
            return Done(Finish(), ref lpMachineState);
        }

        public int GetCancelCounts(int lHandle, ref object lpsaryDnmCount, ref int lpMachineState)
        {
            return Counts(lHandle, cancelCounts, ref lpsaryDnmCount, ref lpMachineState);
        }

        public int GetStackerConfigs(int lHandle, ref int lpMachineState)
        {
            return Done(handles.Contains(lHandle) ? stackerConfig : Refused, ref lpMachineState);
        }

        public int SetStackerConfig(int lHandle, int lConfigNo, ref int lpMachineState)
        {
            if (!handles.Contains(lHandle))
            {
                return Done(Refused, ref lpMachineState);
            }
            stackerConfig = lConfigNo;
            return Done(Ok, ref lpMachineState);
        }

        /// <summary>A batch size of 0 leaves its denomination unbounded.</summary>
        public int SetBatchSize(int lHandle, object lsaryBatchNum, ref int lpMachineState)
        {
            if (!handles.Contains(lHandle))
            {
                return Done(Refused, ref lpMachineState);
            }
            batch = (int[])lsaryBatchNum;
            return Done(Ok, ref lpMachineState);
        }

        /// <summary>
        /// Gives the room left in each denomination's batch, the denominations, and the notes of
        /// each kind left in the hopper.
        /// </summary>
        public int GetRemainBatch(int lHandle, ref object lpsaryDnmCount, ref object lpsaryDenomi, ref object lpsaryBillKind, ref int lpMachineState)
        {
            if (!handles.Contains(lHandle))
            {
                return Done(Refused, ref lpMachineState);
            }
            int[] stacked = Sum(Atm, Unfit);
            lpsaryDnmCount = batch.Select((size, d) => size > 0 ? size - stacked[d] : 0).ToArray();
            lpsaryDenomi = denominations.ToArray();
            lpsaryBillKind = Enumerable.Range(Atm, Reject + 1).Select(kind => hopper.Count(note => note[1] == kind)).ToArray();
            return Done(Ok, ref lpMachineState);
        }

        /// <summary>Gives the notes that remain in the stacker.</summary>
        public int GetRemainStacker(int lHandle, ref int lpRemainStacker, ref int lpMachineState)
        {
            if (!handles.Contains(lHandle))
            {
                return Done(Refused, ref lpMachineState);
            }
            lpRemainStacker = Sum(Atm, Unfit).Sum();
            return Done(Ok, ref lpMachineState);
        }

        public int IsHopperEmpty(int lHandle, ref int lpMachineState)
        {
            return Done(!handles.Contains(lHandle) ? Refused : hopper.Count == 0 ? 1 : 0, ref lpMachineState);
        }

        public int IsSuspectEmpty(int lHandle, ref int lpMachineState)
        {
            return Done(!handles.Contains(lHandle) ? Refused : counts[Suspect].Sum() == 0 ? 1 : 0, ref lpMachineState);
        }

        public int IsRejectEmpty(int lHandle, ref int lpMachineState)
        {
            return Done(!handles.Contains(lHandle) ? Refused : counts[Reject].Sum() == 0 ? 1 : 0, ref lpMachineState);
        }

        public int GetTicketCount()
        {
            return tickets.Count;
        }

        public bool GetTicketInfo(int lIndex, ref short sAvailable, ref int lSerialNumber, ref string bstrBarCode)
        {
            if (lIndex < 0 || lIndex >= tickets.Count)
            {
                return false;
            }
            sAvailable = tickets[lIndex].Item1;
            lSerialNumber = tickets[lIndex].Item2;
            bstrBarCode = tickets[lIndex].Item3;
            return true;
        }

        /// <summary>Reads the settings file, whole numbers parted by white space.</summary>
        public int InitialFileRead(string pstrFileAddress)
        {
            if (!File.Exists(pstrFileAddress))
            {
                return Refused;
            }
            settings = File.ReadAllText(pstrFileAddress).Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
            return Ok;
        }

        public int GetSettingData(int lHandle, ref object lpsaryMachineSetting, ref int lpMachineState)
        {
            return Counts(lHandle, settings, ref lpsaryMachineSetting, ref lpMachineState);
        }

        /// <summary>The machine's currency is its denominations, so there is nothing to update.</summary>
        public int CurrencyUpdate(int lHandle, ref int lpMachineState)
        {
            return Done(handles.Contains(lHandle) ? Ok : Refused, ref lpMachineState);
        }

        /// <summary>DispPropaty, DoClick and AboutBox show the control's UI, which the stand-in lacks.</summary>
        public int DispPropaty()
        {
            return Ok;
        }

        public void DoClick()
        {
        }

        public void AboutBox()
        {
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            if (riid != typeof(_DCommPointEvents).GUID)
            {
                throw new COMException("No such connection point", unchecked((int)0x80040200));
            }
            ppCP = (IConnectionPoint)Marshal.GetTypedObjectForIUnknown(Marshal.GetIUnknownForObject(point), typeof(ConnectionPointObject));
        }

        /// <summary>
        /// This stub throws here. COM's IConnectionPointContainer.EnumConnectionPoints instead
        /// returns an enumerator over the container's connection points, which here would hold the
        /// single one for _DCommPointEvents.
        /// </summary>
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            throw new NotImplementedException();
        }

        private int Open(string port, List<int> opened, ref int lpMachineState)
        {
            if (string.IsNullOrEmpty(port))
            {
                return Done(Refused, ref lpMachineState);
            }
            opened.Add(++lastHandle);
            return Done(lastHandle, ref lpMachineState);
        }

        /// <summary>
        /// Moves the hopper's notes into the counts, each denomination's stacked notes up to its
        /// batch size; when a batch is full with notes left in the hopper, the count ends.
        /// </summary>
        private void Count()
        {
            hopper.RemoveAll(note =>
            {
                int d = note[0], kind = note[1];
                if (kind <= Unfit && batch[d] > 0 && Sum(Atm, Unfit)[d] >= batch[d])
                {
                    return false;
                }
                counts[kind][d]++;
                if (kind >= Suspect)
                {
                    Fire(sink => sink.Alarm((short)kind));
                }
                return true;
            });
            if (hopper.Count > 0)
            {
                EndCount(1);
            }
        }

        private void EndCount(short state)
        {
            counting = false;
            Fire(sink => sink.CountEnd(state));
        }

        private int Finish()
        {
            Fire(sink => sink.StackerEmpty((short)counts.Sum(row => row.Sum())));
            transaction = counting = false;
            counts = NewCounts();
            return Ok;
        }

        private int Counts(int lHandle, int[] value, ref object lpsaryDnmCount, ref int lpMachineState)
        {
            if (!handles.Contains(lHandle))
            {
                return Done(Refused, ref lpMachineState);
            }
            lpsaryDnmCount = value.ToArray();
            return Done(Ok, ref lpMachineState);
        }

        private int Done(int result, ref int lpMachineState)
        {
            Update();
            lpMachineState = State;
            return result;
        }

        private void Update()
        {
            if (State != reported)
            {
                reported = State;
                Fire(sink => sink.StautsUpdate((short)reported));
            }
        }

        private int[] Sum(int firstKind, int lastKind)
        {
            return denominations.Select((_, d) => counts.Skip(firstKind).Take(lastKind - firstKind + 1).Sum(row => row[d])).ToArray();
        }

        private int[][] NewCounts()
        {
            return Enumerable.Range(Atm, Reject + 1).Select(kind => new int[denominations.Length]).ToArray();
        }

        private void Fire(Action<_DCommPointEvents> raise)
        {
            foreach (object sink in point.Sinks.Values.ToList())
            {
                raise((_DCommPointEvents)sink);
            }
        }
    }

    /// <summary>The stand-in's connection point for _DCommPointEvents; each Advise adds a sink.</summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ConnectionPoint : IConnectionPoint
    {
        internal readonly Dictionary<int, object> Sinks = new Dictionary<int, object>();
        private int lastCookie;

        /// <summary>
        /// This stub stores any object under a new cookie without asking it for _DCommPointEvents.
        /// A COM connection point queries the sink for its outgoing interface and refuses the
        /// connection when that is missing. Here an unsuitable sink fails only when an event is
        /// fired and Fire casts it.
        /// </summary>
        public void Advise(object pUnkSink, out int pdwCookie)
        {
            pdwCookie = ++lastCookie;
            Sinks.Add(pdwCookie, pUnkSink);
        }

        /// <summary>
        /// This stub ignores an unknown cookie, while COM's Unadvise reports an error for a cookie
        /// that names no connection.
        /// </summary>
        public void Unadvise(int dwCookie)
        {
            Sinks.Remove(dwCookie);
        }

        /// <summary>
        /// This stub throws here, whereas IConnectionPoint.GetConnectionInterface returns the IID
        /// of the outgoing interface, here that of _DCommPointEvents.
        /// </summary>
        public void GetConnectionInterface(out Guid pIID)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This stub throws here, whereas a COM connection point returns the container it belongs
        /// to.
        /// </summary>
        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This stub throws here, whereas a COM connection point returns an enumerator over its
        /// current connections.
        /// </summary>
        public void EnumConnections(out IEnumConnections ppEnum)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// A COM object over the connection point, as the control hands it out, so that its user can
    /// release it.
    /// </summary>
    [ComImport, Guid("55FB71D9-14F5-4989-9F43-713B1E21071C")]
    internal class ConnectionPointObject
    {
    }
}
