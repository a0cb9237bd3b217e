/*
 * Holds an occupied period keyed by vehicle plate, with load and unload dates and no vehicle ID.
 */
using System;

namespace LoginPage.DTOs.Models
{
    public class PeriodoOccupato
    {
        public int Id { get; set; }
        public string Targa { get; set; }
        public DateTime DataCarico { get; set; }
        public DateTime DataScarico { get; set; }

        public PeriodoOccupato() { }
    }
}
