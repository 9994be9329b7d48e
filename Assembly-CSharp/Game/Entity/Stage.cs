namespace Game.Entity
{
    /// <summary>
    /// One row of the Stage table. Perfect to Bad are point offsets from the maximum (0 or
    /// negative), from best to worst.
    /// </summary>
    public class Stage
    {
        public Stage(DataRow row)
        {
            Level = (int)row["Level"];
            IsLock = (int)row["Lock"] != 0;
            Rate = (double)row["Rate"];
            BestRecord = (double)row["BestRecord"];
            Perfect = (int)row["Perfect"];
            Cool = (int)row["Cool"];
            Nice = (int)row["Nice"];
            Good = (int)row["Good"];
            Bad = (int)row["Bad"];
        }

        public int Level { get; private set; }
        public bool IsLock { get; private set; }
        /// <summary>
        /// Stars, 0 to 5.
        /// </summary>
        public double Rate { get; set; }
        /// <summary>
        /// Best time in seconds; 0 when the stage has never been cleared.
        /// </summary>
        public double BestRecord { get; set; }
        public int Perfect { get; private set; }
        public int Cool { get; private set; }
        public int Nice { get; private set; }
        public int Good { get; private set; }
        public int Bad { get; private set; }
    }
}
