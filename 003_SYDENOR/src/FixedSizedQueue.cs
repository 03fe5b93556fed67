using System.Collections;
using System.Collections.Generic;

public class FixedSizedQueue<T> : Queue<T>
{
	private readonly object _syncRoot = new object();
	
	readonly int _maxQueueSize;

	public FixedSizedQueue(int maxQueueSize)
	{
		_maxQueueSize = maxQueueSize;
	}

	/// <summary>
	/// This hides Enqueue rather than overriding it, so calls through a Queue&lt;T&gt; reference
	/// skip the cap.
	/// </summary>
	public new void Enqueue(T item)
	{
		lock(_syncRoot)
		{
			base.Enqueue(item);
			while (base.Count > _maxQueueSize)
				base.Dequeue();
		}
	}

}
