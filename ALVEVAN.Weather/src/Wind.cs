/*
 * Holds wind data as a mutable pair of a nullable speed and a direction, with each property just
 * reading and writing its field.
 */
namespace ALVEVAN.Weather
{
    public class Wind
    {
        private double? _speed;
        public double? Speed
        {
            get
            {
                return this._speed;
            }
            set
            {
                this._speed = value;
            }
        }


        /// <summary>
        /// Defaults to the enum's zero value until set.
        /// </summary>
        private WindDirections _direction;
        public WindDirections Direction
        {
            get
            {
                return this._direction;
            }
            set
            {
                this._direction = value;
            }
        }

    }

}
