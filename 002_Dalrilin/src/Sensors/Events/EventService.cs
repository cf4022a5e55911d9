/*
 * Turns network event messages into domain sensor events and republishes them on the same
 * aggregator. The constructor subscribes one Action overload for each message type. Each overload
 * maps its proto with AutoMapper into the matching event class and publishes the result under
 * IEventData. Five message kinds are handled: analog, digital, level, power supply and
 * temperature.
 */
using System;
using AutoMapper;
using Dalrilin.Data.Network.DTO;
using Dalrilin.EventBus;

namespace Dalrilin.Sensors.Events
{
	public class EventService
	{
		private readonly IEventAggregator _eventAggregator;
		private readonly IMapper _mapper;

		public EventService(IEventAggregator eventAggregator, IMapper mapper)
		{
			_eventAggregator = eventAggregator;
			_mapper = mapper;

			// The type argument picks which Action overload the method group binds to.
			_eventAggregator.Subscribe<Dalrilin.Data.Network.DTO.AnalogEventProto>(Action);
			_eventAggregator.Subscribe<Dalrilin.Data.Network.DTO.DigitalEventProto>(Action);
			_eventAggregator.Subscribe<Dalrilin.Data.Network.DTO.LevelEventProto>(Action);
			_eventAggregator.Subscribe<Dalrilin.Data.Network.DTO.PowerSupplyEventProto>(Action);
			_eventAggregator.Subscribe<Dalrilin.Data.Network.DTO.TemperatureEventProto>(Action);
		}

		private void Action(Dalrilin.Data.Network.DTO.AnalogEventProto eventProto)
		{
			// Map throws if AutoMapper has no configuration from this proto to AnalogEvent, and
			// the same holds for each overload below.
			_eventAggregator.Publish<IEventData>(_mapper.Map<AnalogEvent>(eventProto));
		}

		private void Action(Dalrilin.Data.Network.DTO.DigitalEventProto eventProto)
		{
			_eventAggregator.Publish<IEventData>(_mapper.Map<DigitalEvent>(eventProto));
		}
		
		private void Action(Dalrilin.Data.Network.DTO.LevelEventProto eventProto)
		{
			_eventAggregator.Publish<IEventData>(_mapper.Map<LevelEvent>(eventProto));
		}

		private void Action(Dalrilin.Data.Network.DTO.PowerSupplyEventProto eventProto)
		{
			_eventAggregator.Publish<IEventData>(_mapper.Map<PowerSupplyEvent>(eventProto));
		}

		private void Action(Dalrilin.Data.Network.DTO.TemperatureEventProto eventProto)
		{
			_eventAggregator.Publish<IEventData>(_mapper.Map<TemperatureEvent>(eventProto));
		}
	}
}
