/*
 * Bridges a serial port to the byte-level IGateway interface at a fixed 115200 baud. Connect takes
 * the port name from the connection string, attaches the receive and error handlers and opens the
 * port. Disconnect detaches them and closes it. Each receive event drains every pending byte into
 * one array and raises OnBytesRecived, so chunk boundaries need not match protocol frames.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;

namespace ProtocolUnit
{
    public class ComportGateway : IGateway
    {
        private readonly string _connectionString;
        public event Action<byte[]> OnBytesRecived;
        private readonly SerialPort _serialPort;

        public ComportGateway(string connectionString)
        {
            _connectionString = connectionString;
            _serialPort = new SerialPort() {BaudRate = 115200};
        }

        private void _serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            var serialPort = (SerialPort) sender;
            if (serialPort.IsOpen == false) return;
            try
            {
                var bytes = new List<byte>();
                // Reading until BytesToRead reaches zero can deliver part of a frame or several
                // frames at once; if nothing is pending, subscribers get an empty array.
                while (serialPort.BytesToRead != 0)
                {
                    bytes.Add((byte) serialPort.ReadByte());
                }

                
                OnBytesRecived?.Invoke(bytes.ToArray());

            }
            catch (Exception)
            {
                
            }
        }

        public void Connect()
        {
            _serialPort.PortName = _connectionString;
            _serialPort.DataReceived += _serialPort_DataReceived;
            _serialPort.ErrorReceived += _serialPort_ErrorReceived;
            // The handlers are attached before Open so that no receive event raised right after
            // opening goes unhandled.
            _serialPort.Open();
        }

        private void _serialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            if (System.Diagnostics.Debugger.IsAttached)
                System.Diagnostics.Debugger.Break();
        }

        public void Disconnect()
        {
            _serialPort.DataReceived -= _serialPort_DataReceived;
            _serialPort.ErrorReceived -= _serialPort_ErrorReceived;
            _serialPort.Close();
        }

        public bool IsConnected
        {
            get { return _serialPort.IsOpen; }
        }

        public void SendPackage(byte[] package)
        {
            // Writes made while the port is closed are dropped without an error.
            if (_serialPort.IsOpen == false) return;
            _serialPort.Write(package, 0, package.Length);
        }
    }
}
