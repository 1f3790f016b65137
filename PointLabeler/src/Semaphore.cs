using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace PointLabeler
{
    /// <summary>
    /// Summary description for Semaphore
    /// </summary>
    public class Semaphore
    {
        /// <summary>
        /// Number of free permits; never negative since acquire waits while it is zero.
        /// </summary>
        private int counter = 0;

        /// <summary>
        /// Creates an instance of Semaphore
        /// </summary>
        public Semaphore() : this(0) { }

        /// <summary>
        /// Creates an instance of Semaphore
        /// </summary>
        /// <param name="i"></param>
        public Semaphore(int i) {
	        if(i < 0) throw new ArgumentException(i + " < 0");
	        counter = i;
        }

        /// <summary>
        /// Synchronized locks on this, which is the monitor that Pulse and Wait require.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void release() {
	        // Pulses on every release: a woken waiter may not have taken its permit yet, so the
	        // count can be above 0 while others still wait.
	        Monitor.Pulse(this);
	        counter++;
	    }

        [MethodImpl(MethodImplOptions.Synchronized)]
	    public void acquire() {
		    // Loops because a woken thread must recheck the count after regaining the lock.
		    while (counter == 0) {
			    Monitor.Wait(this);
		    }
		    counter --;
	    }
    }
}
