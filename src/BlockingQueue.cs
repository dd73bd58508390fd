/*
 * A monitor-guarded FIFO queue shared between producer and consumer threads. Enqueue waits while
 * the queue is full and wakes consumers when it leaves empty. The dequeue methods wake producers
 * when it leaves full. Each method holds the lock on the inner queue for its whole body.
 */
using System;
using System.Collections.Generic;
using System.Threading;

internal class BlockingQueue<T> {
    private readonly System.Collections.Generic
		.Queue<T> queue = new System.Collections
		.Generic.Queue<T>();
	private int capacity = int.MaxValue;
 
	public BlockingQueue() {
		
	}

	private BlockingQueue(int capacity) {
		this.capacity = capacity;
	}
 
	public void Enqueue(T element) {
		Monitor.Enter(queue);
		try {
			while (queue.Count == capacity) {
				Monitor.Wait(queue);
			}
			queue.Enqueue(element);
			// Only the step from empty to one item can have consumers waiting, so other enqueues
			// skip the pulse.
			if (queue.Count == 1) {
				Monitor.PulseAll(queue);
			}
		}
		finally {
			Monitor.Exit(queue);
		}
	}
 
	public T Dequeue() {
		Monitor.Enter(queue);
		try {
			// This does not wait: on an empty queue the inner Queue throws
			// InvalidOperationException.
			T result = queue.Dequeue();
			if (queue.Count + 1 == capacity) {
                Monitor.PulseAll(queue);
			}
			return result;
		}
		finally {
			Monitor.Exit(queue);
		}
	}

	public T DequeueBlock() {
		Monitor.Enter(queue);
		try {
			while (queue.Count == 0) {
				Monitor.Wait(queue);
			}
			T result = queue.Dequeue();
			if (queue.Count + 1 == capacity) {
                Monitor.PulseAll(queue);
			}
			return result;
		}
		finally {
			Monitor.Exit(queue);
		}
	}

	public T DequeueBlock(int milliseconds) {
		Monitor.Enter(queue);
		try {
			DateTime now = DateTime.Now;
			DateTime max = now.AddMilliseconds(milliseconds);
			while (queue.Count == 0) {
				int time = (int)(max - DateTime.Now).TotalMilliseconds;
				if (time <= 0) {
					// A timeout returns default(T), which callers cannot tell apart from a stored
					// default value.
					return default(T);
				}
				Monitor.Wait(queue, time);
			}
			T result = queue.Dequeue();
			if (queue.Count + 1 == capacity) {
                Monitor.PulseAll(queue);
			}
			return result;
		}
		finally {
			Monitor.Exit(queue);
		}
	}
 
	public bool TryEnqueue(T element) {
        // Only the lock attempt is non-blocking. Once the lock is held, Enqueue re-enters it and
        // can still wait if the queue is full.
        if (Monitor.TryEnter(queue)) {
			try {
				Enqueue(element);
			}
			finally {
                Monitor.Exit(queue);
			}
			return true;
		}
		return false;
	}

	public void Clear() {
		Monitor.Enter(queue);
		try {
			queue.Clear();
		}
		finally {
			Monitor.Exit(queue);
		}
	}
}
