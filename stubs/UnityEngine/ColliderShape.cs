// Part of the engine stand-in's physics: a collider's world-space shape (a box, or a capsule whose
// segment is a point for a sphere) with the overlap and ray tests that Physics uses.
using System;

namespace UnityEngine
{
	struct ColliderShape
	{
		public bool isBox;
		public Vector3 center;
		public Quaternion rotation;
		public Vector3 halfExtents;
		public Vector3 p0, p1;
		public float radius;
		public Vector3 min, max;

		public static ColliderShape Box(Vector3 center, Quaternion rotation, Vector3 halfExtents)
		{
			ColliderShape s = new ColliderShape { isBox = true, center = center, rotation = rotation, halfExtents = halfExtents };
			Vector3 e = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				Vector3 a = s.Axis(i) * Get(halfExtents, i);
				e = new Vector3(e.x + Math.Abs(a.x), e.y + Math.Abs(a.y), e.z + Math.Abs(a.z));
			}
			s.min = center - e;
			s.max = center + e;
			return s;
		}

		public static ColliderShape Capsule(Vector3 p0, Vector3 p1, float radius)
		{
			Vector3 r = new Vector3(radius, radius, radius);
			return new ColliderShape
			{
				center = (p0 + p1) * 0.5f, p0 = p0, p1 = p1, radius = radius,
				min = new Vector3(Math.Min(p0.x, p1.x), Math.Min(p0.y, p1.y), Math.Min(p0.z, p1.z)) - r,
				max = new Vector3(Math.Max(p0.x, p1.x), Math.Max(p0.y, p1.y), Math.Max(p0.z, p1.z)) + r
			};
		}

		Vector3 Axis(int i)
		{
			return rotation * (i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward);
		}

		static float Get(Vector3 v, int i)
		{
			return i == 0 ? v.x : i == 1 ? v.y : v.z;
		}

		public bool BoundsOverlap(ColliderShape o)
		{
			return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
		}

		Vector3 ClosestOnBox(Vector3 p)
		{
			Vector3 d = p - center, r = center;
			for (int i = 0; i < 3; i++)
			{
				Vector3 a = Axis(i);
				float h = Get(halfExtents, i);
				r += a * Math.Max(-h, Math.Min(h, Vector3.Dot(d, a)));
			}
			return r;
		}

		static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a;
			float len = ab.sqrMagnitude;
			if (len < 1e-12f)
				return a;
			float t = Math.Max(0f, Math.Min(1f, Vector3.Dot(p - a, ab) / len));
			return a + ab * t;
		}

		// Closest points of two segments (p1-q1 and p2-q2).
		static void ClosestBetweenSegments(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
		{
			Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
			float a = d1.sqrMagnitude, e = d2.sqrMagnitude, f = Vector3.Dot(d2, r);
			float s, t;
			if (a < 1e-12f && e < 1e-12f)
			{
				s = t = 0f;
			}
			else if (a < 1e-12f)
			{
				s = 0f;
				t = Math.Max(0f, Math.Min(1f, f / e));
			}
			else
			{
				float c = Vector3.Dot(d1, r);
				if (e < 1e-12f)
				{
					t = 0f;
					s = Math.Max(0f, Math.Min(1f, -c / a));
				}
				else
				{
					float b = Vector3.Dot(d1, d2), denom = a * e - b * b;
					s = denom > 1e-12f ? Math.Max(0f, Math.Min(1f, (b * f - c * e) / denom)) : 0f;
					t = (b * s + f) / e;
					if (t < 0f)
					{
						t = 0f;
						s = Math.Max(0f, Math.Min(1f, -c / a));
					}
					else if (t > 1f)
					{
						t = 1f;
						s = Math.Max(0f, Math.Min(1f, (b - c) / a));
					}
				}
			}
			c1 = p1 + d1 * s;
			c2 = p2 + d2 * t;
		}

		// Whether a and b overlap; normal points from b towards a, depth is how far they overlap.
		public static bool Overlap(ColliderShape a, ColliderShape b, out Vector3 normal, out float depth, out Vector3 point)
		{
			if (!a.isBox && !b.isBox)
				return CapsuleCapsule(a, b, out normal, out depth, out point);
			if (!a.isBox)
				return CapsuleBox(a, b, out normal, out depth, out point);
			if (!b.isBox)
			{
				bool hit = CapsuleBox(b, a, out normal, out depth, out point);
				normal = -normal;
				return hit;
			}
			return BoxBox(a, b, out normal, out depth, out point);
		}

		static bool CapsuleCapsule(ColliderShape a, ColliderShape b, out Vector3 normal, out float depth, out Vector3 point)
		{
			Vector3 ca, cb;
			ClosestBetweenSegments(a.p0, a.p1, b.p0, b.p1, out ca, out cb);
			Vector3 d = ca - cb;
			float dist = d.magnitude;
			depth = a.radius + b.radius - dist;
			normal = dist > 1e-6f ? d / dist : Vector3.up;
			point = cb + normal * (b.radius - depth * 0.5f);
			return depth > 0f;
		}

		static bool CapsuleBox(ColliderShape a, ColliderShape b, out Vector3 normal, out float depth, out Vector3 point)
		{
			Vector3 s = a.center, onBox = b.center;
			// Four rounds of alternating projection between the segment and the box approach the
			// closest pair of points but do not guarantee it. Near edges and corners, the depth
			// and normal may therefore differ slightly from the engine's exact result.
			for (int i = 0; i < 4; i++)
			{
				onBox = b.ClosestOnBox(s);
				s = ClosestOnSegment(a.p0, a.p1, onBox);
			}
			onBox = b.ClosestOnBox(s);
			Vector3 d = s - onBox;
			float dist = d.magnitude;
			if (dist > 1e-6f)
			{
				normal = d / dist;
				depth = a.radius - dist;
				point = onBox;
				return depth > 0f;
			}
			// The segment reaches inside the box: push out through the nearest face.
			Vector3 local = s - b.center;
			float best = float.MaxValue;
			normal = Vector3.up;
			for (int i = 0; i < 3; i++)
			{
				Vector3 axis = b.Axis(i);
				float p = Vector3.Dot(local, axis), pen = Get(b.halfExtents, i) - Math.Abs(p);
				if (pen < best)
				{
					best = pen;
					normal = p < 0f ? -axis : axis;
				}
			}
			depth = best + a.radius;
			point = s;
			return true;
		}

		static bool BoxBox(ColliderShape a, ColliderShape b, out Vector3 normal, out float depth, out Vector3 point)
		{
			Vector3 t = a.center - b.center;
			normal = Vector3.up;
			depth = 0f;
			point = (a.ClosestOnBox(b.center) + b.ClosestOnBox(a.center)) * 0.5f;
			float bestScore = float.MaxValue;
			for (int k = 0; k < 15; k++)
			{
				Vector3 axis;
				if (k < 3)
					axis = a.Axis(k);
				else if (k < 6)
					axis = b.Axis(k - 3);
				else
					axis = Vector3.Cross(a.Axis((k - 6) / 3), b.Axis((k - 6) % 3));
				float len = axis.magnitude;
				if (len < 1e-4f)
					continue;
				axis = axis / len;
				float ra = 0f, rb = 0f;
				for (int i = 0; i < 3; i++)
				{
					ra += Get(a.halfExtents, i) * Math.Abs(Vector3.Dot(a.Axis(i), axis));
					rb += Get(b.halfExtents, i) * Math.Abs(Vector3.Dot(b.Axis(i), axis));
				}
				float dist = Vector3.Dot(t, axis);
				float overlap = ra + rb - Math.Abs(dist);
				if (overlap <= 0f)
					return false;
				// Face axes win ties over edge axes.
				float score = k < 6 ? overlap : overlap * 1.001f + 1e-5f;
				if (score < bestScore)
				{
					bestScore = score;
					depth = overlap;
					normal = dist < 0f ? -axis : axis;
				}
			}
			return true;
		}

		// How far along the ray it first enters this shape, within maxDistance; no hit if the ray starts inside.
		public bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, out float distance)
		{
			distance = 0f;
			return isBox ? RayBox(origin, direction, maxDistance, ref distance) : RayCapsule(origin, direction, maxDistance, ref distance);
		}

		bool RayBox(Vector3 origin, Vector3 direction, float maxDistance, ref float distance)
		{
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			Vector3 d = origin - center;
			for (int i = 0; i < 3; i++)
			{
				Vector3 axis = Axis(i);
				float o = Vector3.Dot(d, axis), v = Vector3.Dot(direction, axis), h = Get(halfExtents, i);
				if (Math.Abs(v) < 1e-9f)
				{
					if (o < -h || o > h)
						return false;
					continue;
				}
				float t1 = (-h - o) / v, t2 = (h - o) / v;
				tMin = Math.Max(tMin, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
				if (tMin > tMax)
					return false;
			}
			if (tMin < 0f || tMin > maxDistance)
				return false;
			distance = tMin;
			return true;
		}

		bool RayCapsule(Vector3 origin, Vector3 direction, float maxDistance, ref float distance)
		{
			if ((origin - ClosestOnSegment(p0, p1, origin)).sqrMagnitude <= radius * radius)
				return false;
			float best = float.PositiveInfinity;
			RaySphere(origin, direction, p0, ref best);
			RaySphere(origin, direction, p1, ref best);
			Vector3 axis = p1 - p0;
			float len = axis.magnitude;
			if (len > 1e-6f)
			{
				axis = axis / len;
				Vector3 m = origin - p0;
				Vector3 dp = direction - axis * Vector3.Dot(direction, axis), mp = m - axis * Vector3.Dot(m, axis);
				float a = dp.sqrMagnitude, b = 2f * Vector3.Dot(dp, mp), c = mp.sqrMagnitude - radius * radius;
				float disc = b * b - 4f * a * c;
				if (a > 1e-12f && disc >= 0f)
				{
					float t = (-b - (float)Math.Sqrt(disc)) / (2f * a);
					float along = Vector3.Dot(m + direction * t, axis);
					if (t >= 0f && along >= 0f && along <= len && t < best)
						best = t;
				}
			}
			if (float.IsPositiveInfinity(best) || best > maxDistance)
				return false;
			distance = best;
			return true;
		}

		void RaySphere(Vector3 origin, Vector3 direction, Vector3 c, ref float best)
		{
			Vector3 m = origin - c;
			float b = Vector3.Dot(m, direction), q = m.sqrMagnitude - radius * radius;
			float disc = b * b - q;
			if (disc < 0f)
				return;
			float t = -b - (float)Math.Sqrt(disc);
			if (t >= 0f && t < best)
				best = t;
		}
	}
}
