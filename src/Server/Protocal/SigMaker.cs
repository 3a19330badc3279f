namespace Server.Protocal
{
    /// <summary>
    /// Hands out signatures from [min, max) in turn, starting again at min after max - 1.
    /// </summary>
    public class SigMaker
    {
        private int min;
        private int max;
        private int next;

        public SigMaker(int min, int max)
        {
            this.min = min;
            this.max = max;
            next = min;
        }

        public int GetSig()
        {
            int sig = next;
            next++;
            if (next >= max)
            {
                next = min;
            }
            return sig;
        }

        public bool HasSig(int sig)
        {
            return sig >= min && sig < max;
        }
    }
}
