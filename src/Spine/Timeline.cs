/*
 * Applies animation from lastTime to time onto a skeleton, adding fired events and blending by
 * alpha.
 */
using System.Collections.Generic;

namespace Spine {
	public interface Timeline {
		void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha);
	}
}
