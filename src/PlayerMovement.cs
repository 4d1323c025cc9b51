/*
 * Drives a Rigidbody2D from the arrow keys with its own acceleration and braking. Each Update
 * samples the velocity into speed_x and speed_y, lets Move add speed per held key when
 * movement_allowed is set, then always runs Brake, which pulls velocity toward zero and snaps it
 * to zero once it has been fast and falls inside a small band. Move and Brake both decide from the
 * velocity sampled at the start of the frame.
 */
using UnityEngine;
using System;


[Serializable]
public class PlayerMovement : MonoBehaviour {
	public float speed;
	public float brakepoint;
	public float brakespeed;
	public float maxspeed;
	public float speed_x;
	public float speed_y;
	public bool movement_allowed;
	public float brake_point;
	public bool braking_x;
	public bool braking_y;

	/// <summary>
	/// Defaults give a push of 0.4 per frame, a braking pull of 0.4 × 0.7 = 0.28 per frame and a
	/// cap of 1.4.
	/// </summary>
	public PlayerMovement() {
		speed = 0.4f;
		brakepoint = 0.3f;
		brakespeed = 0.7f;
		maxspeed = 1.4f;
	}

	public virtual void Start () {}

	public virtual void Update() {
		speed_x = this.transform.GetComponent<Rigidbody2D>().velocity.x;
		speed_y = this.transform.GetComponent<Rigidbody2D>().velocity.y;
		// The snap to zero in Brake only fires on an axis after its speed has reached 0.4 at least
		// once.
		if (speed_x >= speed || speed_x <= -speed) {
			braking_x = true;
		}
		if (speed_y >= speed || speed_y <= -speed) {
			braking_y = true;
		}
		if (movement_allowed) {
			this.Move();
		}
		this.Brake();
	}

	public virtual void Move() {
		if (Input.GetKey("left")) {
			// The cap compares the sampled speed, so velocity can pass maxspeed by up to one push:
			// 1.2 + 0.4 = 1.6.
			if (!(speed_x <= -maxspeed)) {
				this.transform.GetComponent<Rigidbody2D>().velocity = new Vector2(this.transform.GetComponent<Rigidbody2D>().velocity.x - speed, this.transform.GetComponent<Rigidbody2D>().velocity.y);
			}
		}
		if (Input.GetKey("right")) {
			if (!(speed_x >= maxspeed)) {
				this.transform.GetComponent<Rigidbody2D>().velocity = new Vector2(this.transform.GetComponent<Rigidbody2D>().velocity.x + speed, this.transform.GetComponent<Rigidbody2D>().velocity.y);
			}
		}
		if (Input.GetKey("up")) {
			if (!(speed_y >= maxspeed)) {
				this.transform.GetComponent<Rigidbody2D>().velocity = new Vector2(this.transform.GetComponent<Rigidbody2D>().velocity.x, this.transform.GetComponent<Rigidbody2D>().velocity.y + speed);
			}
		}
		if (Input.GetKey("down")) {
			if (!(speed_y <= -maxspeed)) {
				this.transform.GetComponent<Rigidbody2D>().velocity = new Vector2(this.transform.GetComponent<Rigidbody2D>().velocity.x, this.transform.GetComponent<Rigidbody2D>().velocity.y - speed);
			}
		}
	}

	public virtual void Brake() {
		// With defaults this is 0.12 plus up to 0.1 of noise, so the band runs from about 0.12 to
		// 0.22 each frame.
		brake_point = speed * brakepoint + UnityEngine.Random.value * 0.1f;
		// Holding right at 0.8: Move adds 0.4 to reach 1.2, then this subtracts 0.28, leaving
		// 0.92, so a held key still gains 0.12 per frame before physics.
		if (!(speed_x <= brake_point)) {
			this.transform.GetComponent<Rigidbody2D>().velocity = new Vector2(this.transform.GetComponent<Rigidbody2D>().velocity.x - speed * brakespeed, this.transform.GetComponent<Rigidbody2D>().velocity.y);
		}
		if (!(speed_x >= -brake_point)) {
			this.transform.GetComponent<Rigidbody2D>().velocity = new Vector2(this.transform.GetComponent<Rigidbody2D>().velocity.x + speed * brakespeed, this.transform.GetComponent<Rigidbody2D>().velocity.y);
		}
		if (!(speed_y <= brake_point)) {
			this.transform.GetComponent<Rigidbody2D>().velocity = new Vector2(this.transform.GetComponent<Rigidbody2D>().velocity.x, this.transform.GetComponent<Rigidbody2D>().velocity.y - speed * brakespeed);
		}
		if (!(speed_y >= -brake_point)) {
			this.transform.GetComponent<Rigidbody2D>().velocity = new Vector2(this.transform.GetComponent<Rigidbody2D>().velocity.x, this.transform.GetComponent<Rigidbody2D>().velocity.y + speed * brakespeed);
		}
		// Zeroing uses the sampled speed, so it also discards any push Move added this frame.
		if (braking_x && !(speed_x < -brake_point) && !(speed_x > brake_point)) {
			this.transform.GetComponent<Rigidbody2D>().velocity = new Vector2(0, this.transform.GetComponent<Rigidbody2D>().velocity.y);
			braking_x = false;
		}
		if (braking_y && !(speed_y < -brake_point) && !(speed_y > brake_point)) {
			this.transform.GetComponent<Rigidbody2D>().velocity = new Vector2(this.transform.GetComponent<Rigidbody2D>().velocity.x, 0);
			braking_y = false;
		}
	}
}
